/*
 * Turns a bound flag into a foreground brush or color from the theme manager. True gives
 * ValidationColor. False, null or any non-bool value gives MarkerColor. Converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.Converter
{
    public class BoolToErrorForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool boolVal;

            if (value is bool)
            {
                boolVal = (bool)value;
            }
            else
            {
                return Win911ThemeManager.MarkerColor;
            }

            return !boolVal ? Win911ThemeManager.MarkerColor : Win911ThemeManager.ValidationColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
