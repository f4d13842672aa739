// Stand-in for Telerik UI for WPF (not served here): buttons, labels and text inputs on their WPF counterparts.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class RadPathButton : RadButton
    {
    }

    public class RadRadioButton : RadioButton
    {
    }

    public class Label : System.Windows.Controls.Label
    {
    }

    public class RadWatermarkTextBox : TextBox
    {
    }

    public class RadPasswordBox : Control
    {
        public static readonly RoutedEvent PasswordChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(PasswordChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadPasswordBox));

        private string _password = string.Empty;

        public event RoutedEventHandler PasswordChanged
        {
            add => AddHandler(PasswordChangedEvent, value);
            remove => RemoveHandler(PasswordChangedEvent, value);
        }

        public string Password
        {
            get => _password;
            set
            {
                value = value ?? string.Empty;
                if (value == _password)
                {
                    return;
                }
                _password = value;
                RaiseEvent(new RoutedEventArgs(PasswordChangedEvent, this));
            }
        }
    }

    /// <summary>
    /// Only NumberFormatInfo exists in this stub, while Telerik's RadNumericUpDown also has Value,
    /// Minimum and Maximum.
    /// </summary>
    public class RadNumericUpDown : Control
    {
        /// <summary>How the value is shown.</summary>
        public NumberFormatInfo NumberFormatInfo { get; set; }
    }
}
