/*
 * Shows a poll interval TimeSpan as whole minutes and turns an edited number back into a TimeSpan
 * of minutes.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Converters
{
    public class PollRateTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The int cast truncates, so 90 seconds shows as 1.
            if (value is TimeSpan t)
                return (int)t.TotalMinutes;
            throw new ArgumentException(StringResources.Error_ObjectMustBeTimeSpan, nameof(value));
        }

        /// <summary>
        /// Expects a boxed double, which Convert.ToInt32 rounds to the nearest whole minute; for
        /// example, 2.6 becomes 3 minutes.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => new TimeSpan(0, System.Convert.ToInt32((double)value), 0);
    }
}
