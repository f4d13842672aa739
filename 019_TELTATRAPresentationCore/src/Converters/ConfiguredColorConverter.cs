/*
 * Maps a count to a brush. A count of zero gives the validation colour when UseErrorColor is set
 * and the warning colour otherwise, while any non-zero count, including a negative int, gives the
 * accent colour.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.PresentationCore.Converters
{
    public class ConfiguredColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The string test comes before the IEnumerable test because a string is itself
            // enumerable and would otherwise be counted by characters. Example: "3" parses to 3
            // and gives the accent brush, while "abc" or an unhandled type leaves the count at 0.
            int i = 0;

            if (value is string)
            {
                int.TryParse((string)value, out i);
            }
            else if (value is IEnumerable)
            {
                foreach (var item in (IEnumerable)value)
                {
                    ++i;
                }
            }
            else if (value is int)
            {
                i = (int)value;
            }

            if (i == 0)
                if (UseErrorColor)
                    return Win911ThemeManager.Palette.ValidationColor.ToSolidColorBrush();
                else
                    return Win911ThemeManager.WarningColor;
            else
                return Win911ThemeManager.Palette.AccentColor.ToSolidColorBrush();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        /// <summary>
        /// Switches to use the error color for a 0 count
        /// </summary>
        public bool UseErrorColor { get; set; }
    }
}
