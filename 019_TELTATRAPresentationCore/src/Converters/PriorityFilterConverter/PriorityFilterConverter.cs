/*
 * Turns priority filter modes into localized labels and back, and shows or hides UI depending on
 * whether Range is selected. PriorityFilterHelper builds both lookup tables once, in its static
 * constructor, and the reverse table is derived from the forward one.
 * PriorityFilterStringConverter reads these tables in both directions.
 * PriorityRangeToVisibilityConverter shows its target for Range and collapses it for any other
 * value; IsCollapsed flips that result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters.PriorityFilterConverter
{
    public static class PriorityFilterHelper
    {
        static PriorityFilterHelper()
        {
            FriendlyNames = new Dictionary<FilterPriorityType, string>
            {
                { FilterPriorityType.AllPriorities, StringResources.Label_AllPriorities },
                { FilterPriorityType.Range, StringResources.Label_Range },
                { FilterPriorityType.SpecificPriority, StringResources.Label_SpecificPriority }
            };
            // The reverse map uses labels as keys, so two identical resource strings would make
            // ToDictionary throw and fail type initialization.
            EnumValues = FriendlyNames.ToDictionary(x => x.Value, x => x.Key);
        }

        public static Dictionary<FilterPriorityType, string> FriendlyNames { get; private set; }

        public static Dictionary<string, FilterPriorityType> EnumValues { get; private set; }
    }

    public class PriorityFilterStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unboxing cast: null or a non-enum value throws, and an enum value missing from
            // the map throws KeyNotFoundException.
            var filterType = (FilterPriorityType)value;
            return PriorityFilterHelper.FriendlyNames[filterType];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = (string)value;
            // A null label maps back to null; a label not found in the map throws
            // KeyNotFoundException.
            return stringValue != null ? PriorityFilterHelper.EnumValues[stringValue] : null;
        }
    }

    public class PriorityRangeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Inverts the result, so the same converter can hide an element while Range is selected.
        /// </summary>
        public bool IsCollapsed { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parses the value's string form, so both the enum and its name are accepted; null or
            // unparsable input counts as not Range. For example, with Range and IsCollapsed true
            // the result is Collapsed.
            return Enum.TryParse(value?.ToString(), out FilterPriorityType priorityType) && priorityType == FilterPriorityType.Range
                       ? IsCollapsed ? Visibility.Collapsed : Visibility.Visible
                       : IsCollapsed
                           ? Visibility.Visible
                           : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the value back unchanged; no reverse mapping from Visibility exists.
            return value;
        }
    }
}
