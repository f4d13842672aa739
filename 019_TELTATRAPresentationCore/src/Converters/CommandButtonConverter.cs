/*
 * Turns a bound sequence of ButtonCommand entries into a horizontal StackPanel of RadButtons. When
 * the converter parameter is "left" or "right", only entries with that alignment are kept. Each
 * entry's Text, Command and IsEnabled values are applied as bindings, so the buttons follow their
 * sources instead of holding fixed values. Returns null when the input is not such a sequence or
 * when nothing is left after filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Helpers;

namespace TELTATRA.PresentationCore.Converters
{
    public class CommandButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not IEnumerable<ButtonCommand> commandButtons)
            {
                return null;
            }

            List<ButtonCommand> buttonCommands = commandButtons.ToList();

            // Any other string, such as "center", leaves the list unfiltered, and a non-string
            // parameter skips filtering entirely.
            if (parameter is string alignString)
            {
                buttonCommands = alignString == "left"
                    ? buttonCommands.Where(b => b.Alignment == ButtonAlignment.Left).ToList()
                    : alignString == "right"
                        ? buttonCommands.Where(b => b.Alignment == ButtonAlignment.Right).ToList()
                        : buttonCommands;
            }

            // An empty list yields null instead of an empty panel.
            if (!buttonCommands.Any())
            {
                return null;
            }

            var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };

            foreach (var command in buttonCommands)
            {
                var btn = new RadButton();

                if (command.Text != null)
                {
                    btn.SetBinding(ContentControl.ContentProperty, command.Text);
                }
                if (command.Command != null)
                {
                    btn.SetBinding(Button.CommandProperty, command.Command);
                }
                if (command.IsEnabled != null)
                {
                    btn.SetBinding(UIElement.IsEnabledProperty, command.IsEnabled);
                }

                stackPanel.Children.Add(btn);
            }

            return stackPanel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
    }
}
