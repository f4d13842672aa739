/*
 * Formats a TimeSpan as short text listing only its non-zero parts. Each part is followed by a
 * localised unit suffix, and the parts are joined by a localised delimiter. Returns "--" when
 * every part is zero and null for anything that is not a TimeSpan.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters
{
    public class TimespanToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.GetType() != typeof(TimeSpan))
            {
                return null;
            }

            var ts = (TimeSpan)value;

            var values = new Collection<string>();

            // A negative span fails every > 0 test and so yields "--". Example: 1 day and 5
            // minutes produces only the day and minute parts, with no hour part.
            if (ts.Days > 0)
            {
                values.Add($"{ts.Days}{StringResources.Label_DaysShort}");
            }

            if (ts.Hours > 0)
            {
                values.Add($"{ts.Hours}{StringResources.Label_HoursShort}");
            }

            if (ts.Minutes > 0)
            {
                values.Add($"{ts.Minutes}{StringResources.Label_MinutesShort}");
            }

            if (ts.Seconds > 0)
            {
                values.Add($"{ts.Seconds}{StringResources.Label_SecondsShort}");
            }

            if (ts.Milliseconds > 0)
            {
                values.Add($"{ts.Milliseconds}{StringResources.Label_MilliSecondsShort}");
            }

            var result = string.Join(StringResources.TimespanToTextConverter_Delimiter, values);
            if (!string.IsNullOrEmpty(result))
                return result;

            return "--";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
