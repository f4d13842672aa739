/*
 * Maps the four string-matching filter modes to localized labels and back. StringFilterHelper
 * builds the enum-to-label map and its inverse once, in its static constructor. Unlike the
 * priority and severity converters, ConvertBack here never returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters.StringFilterConverter
{
    public static class StringFilterHelper
    {
        static StringFilterHelper()
        {
            FriendlyNames = new Dictionary<FilterStringType, string>
            {
                { FilterStringType.Wildcard, StringResources.FriendlyName_StringFilterType_WildCard },
                { FilterStringType.RegularExpression, StringResources.FriendlyName_StringFilterType_Regex },
                { FilterStringType.Contains, StringResources.FriendlyName_Contains },
                { FilterStringType.NotContains, StringResources.FriendlyName_DoesNotContain }
            };
            // Inverting requires the four labels to be distinct, or ToDictionary throws during
            // type initialization.
            EnumValues = FriendlyNames.ToDictionary(x => x.Value, x => x.Key);
        }

        public static Dictionary<FilterStringType, string> FriendlyNames { get; private set; }

        public static Dictionary<string, FilterStringType> EnumValues { get; private set; }
    }

    public class StringFilterStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null, non-enum or unmapped value throws rather than returning a fallback.
            var filterType = (FilterStringType)value;
            return StringFilterHelper.FriendlyNames[filterType];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Default used when the incoming value is not a string, including null: the value of
            // whatever entry EnumValues enumerates first.
            var filterType = StringFilterHelper.EnumValues.FirstOrDefault().Value;

            if (value is string strValue)
            {
                // A string that matches no label still throws KeyNotFoundException.
                filterType = StringFilterHelper.EnumValues[strValue];
            }

            return filterType;
        }
    }
}
