/*
 * Turns severity filter modes into localized labels and back, and shows or hides UI depending on
 * whether Range is selected. SeverityFilterHelper fills both tables once, in its static
 * constructor, deriving the label-to-enum table from the enum-to-label table.
 * SeverityFilterStringConverter uses these tables in both directions.
 * SeverityRangeToVisibilityConverter shows its target only for Range, and IsCollapsed reverses
 * that.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters.SeverityFilterConverter
{
    public static class SeverityFilterHelper
    {
        static SeverityFilterHelper()
        {
            FriendlyNames = new Dictionary<FilterSeverityType, string>
            {
                { FilterSeverityType.AllSeverities, StringResources.Label_AllSeverities },
                { FilterSeverityType.Range, StringResources.Label_Range },
                { FilterSeverityType.SpecificValue, StringResources.Label_SpecificSeverityValue }
            };
            // Labels become keys here, so duplicate resource strings would make ToDictionary throw
            // during type initialization.
            EnumValues = FriendlyNames.ToDictionary(x => x.Value, x => x.Key);
        }

        public static Dictionary<FilterSeverityType, string> FriendlyNames { get; private set; }

        public static Dictionary<string, FilterSeverityType> EnumValues { get; private set; }
    }

    public class SeverityFilterStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes directly: null or a non-enum value throws, and an enum value with no entry
            // throws KeyNotFoundException.
            var filterType = (FilterSeverityType)value;
            return SeverityFilterHelper.FriendlyNames[filterType];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = (string)value;
            // Null passes through as null; any label that is not listed throws
            // KeyNotFoundException.
            return stringValue != null ? SeverityFilterHelper.EnumValues[stringValue] : null;
        }
    }

    public class SeverityRangeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// When true, the element is collapsed for Range and visible otherwise.
        /// </summary>
        public bool IsCollapsed { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Works on ToString(), so either the enum or its name parses; failed parsing is
            // treated like any value other than Range. For example, SpecificValue with IsCollapsed
            // false gives Collapsed.
            return Enum.TryParse(value?.ToString(), out FilterSeverityType severityType) && severityType == FilterSeverityType.Range
                       ? IsCollapsed ? Visibility.Collapsed : Visibility.Visible
                       : IsCollapsed
                           ? Visibility.Visible
                           : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No Visibility-to-severity mapping exists, so the input is returned as is.
            return value;
        }
    }
}
