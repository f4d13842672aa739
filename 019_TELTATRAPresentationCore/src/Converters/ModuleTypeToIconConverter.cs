/*
 * Chooses an icon control for a module type name by matching it against a fixed set of names. An
 * unknown name falls back to a Label showing the name, and null gives an empty Label. Each call
 * creates a new control, since a WPF element can sit in only one parent.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TELTATRA.PresentationCore.Converters
{
    [ValueConversion(typeof(string), typeof(ContentControl))]
    public class ModuleTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast runs before the null check; null passes it, but a non-string value throws
            // InvalidCastException.
            string moduleTypeString = (string)value;

            if(value == null)
            {
                return new Label();
            }

            // Lower-casing lets "SMS", "Sms" and "sms" all match the same case.
            switch (moduleTypeString.ToLowerInvariant())
            {
                case "email":
                    return new TELTATRA.PresentationCore.Icons.Connection.Email();
                case "mobile":
                    return new TELTATRA.PresentationCore.Icons.Connection.Mobile();
                case "sms":
                    return new TELTATRA.PresentationCore.Icons.Connection.SMS();
                case "voice":
                    return new TELTATRA.PresentationCore.Icons.Connection.Voice();
                case "ftae":
                    return new TELTATRA.PresentationCore.Icons.FTAE();
                default:
                    return new Label { Content = moduleTypeString };
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
