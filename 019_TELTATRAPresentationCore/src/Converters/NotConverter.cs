/*
 * Negates a bool in both directions. Anything but a boolean true, including null or a string such
 * as "yes", converts to true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TELTATRA.PresentationCore.Converters
{
    public class NotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
