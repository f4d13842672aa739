/*
 * Converts a culture code to its language name for display, and converts the edited name back to a
 * code. Both directions trim the value's string form before the CultureManager lookup, and a null
 * value passes null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TELTATRA.Navigation.UI.WPF.Converter
{
    public class CultureInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return BusinessCore.Helpers.CultureManager.GetLanguageNameForCultureCode(value?.ToString().Trim());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return BusinessCore.Helpers.CultureManager.GetCultureCodeForLanguageName(value?.ToString().Trim());
        }
    }
}
