/*
 * Inverts between bool and Visibility in either direction. Both Convert and ConvertBack go through
 * one shared private Convert, so ConvertBack behaves exactly like Convert for the requested target
 * type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters
{
    /// <summary>
    /// This converter allows you to bind a visibility attribute in a way that it is visible
    /// when the target value is false
    /// </summary>
    public class NotVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType);
        }

        private static object Convert(object value, Type targetType)
        {
            // true maps to Collapsed and false to Visible. A bool requested as any other target
            // type falls through to the exception.
            if (value is bool)
            {
                var b = (bool)value;
                if (targetType == typeof(Visibility))
                    return b ? Visibility.Collapsed : Visibility.Visible;
            }

            // To bool, only Collapsed gives true, so Hidden gives false. To Visibility, Visible
            // and Collapsed swap, and Hidden becomes Visible.
            if (value is Visibility)
            {
                var v = (Visibility)value;
                if (targetType == typeof(bool))
                    return v == Visibility.Collapsed;

                if (targetType == typeof(Visibility))
                    return v == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
            throw new ArgumentException(StringResources.Error_ObjectMustBeBooleanOrVisibilityEnum, nameof(value));
        }
    }
}
