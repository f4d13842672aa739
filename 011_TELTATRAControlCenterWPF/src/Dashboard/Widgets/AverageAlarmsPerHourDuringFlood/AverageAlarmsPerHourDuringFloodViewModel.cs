/*
 * Computes the alarms per hour that fall in flood intervals over the configured look-back range
 * and exposes the figure as a one-decimal string. A flood interval is a ten-minute bucket in which
 * more alarms started than there are operators. OnRefresh loads alarm start times between now plus
 * the negative StartTimeAgo and now. AverageDuringFlood then buckets them, keeps the counts of
 * flooded buckets and divides their sum by the range length in hours. The string is stored in
 * _value and announced so the bound view picks it up.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerHourDuringFlood
{
    public class AverageAlarmsPerHourDuringFloodViewModel : ConfiguredWidgetBase<AverageAlarmsPerHourDuringFloodWidgetConfiguration>
    {
        private string _value;

        /// <inheritdoc/>
        public override string Name => ControlCenterStringResources.Label_AvgAlarmsPerHourDuringFlood;

        /// <inheritdoc/>
        public override string Description => ControlCenterStringResources.Label_AvgAlarmsPerHourDuringFloodDesc;

        /// <inheritdoc/>
        public override WidgetSize Size => WidgetSize.OneByOne;

        /// <inheritdoc/>
        public override Type UserControlType => typeof(AverageAlarmsPerHourDuringFloodWidget);

        /// <summary>
        /// Excluded from what LiteDB stores; the string exists only after a refresh has computed
        /// it.
        /// </summary>
        [BsonIgnore]
        public string Value => _value;

        /// <inheritdoc/>
        public override async Task OnRefresh()
        {
            var systemConfig = GetConfiguration(Configuration.SystemName);
            // A null configuration, a missing connection string and an empty one all end here,
            // before any query.
            if (systemConfig?.LogConnectionString is not string logConnectionString || string.IsNullOrEmpty(logConnectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }

            using var context = new LogViewerContext(logConnectionString);
            var end = DateTime.Now;
            var start = end.Add(Configuration.StartTimeAgo);
            // Alarms exactly at start are left out; alarms at end are kept.
            var filter = context.Strategies.Where(x => x.StartTime > start && x.StartTime <= end).Select(y => y.StartTime).ToList();
            _value = AverageDuringFlood(filter, start, end, Configuration.StartTimeAgo, Configuration.Operators);

            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(SystemName));
        }

        /// <summary>
        /// Alarms per hour from start to end, counting only the ten-minute intervals in flood
        /// (more alarms than operators), rounded to one decimal.
        /// </summary>
        internal static string AverageDuringFlood(List<DateTime> filter, DateTime start, DateTime end, TimeSpan startTimeAgo, int operators)
        {
            // Floors start to its ten-minute boundary with the same rule as the alarm keys below,
            // so interval starts and dictionary keys match.
            start = new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute / 10 * 10, 0);
            // Counted from the rounded start so the last interval is the bucket that holds the end time.
            var numIntevalsInRange = (int)((end - start).TotalMinutes / 10) + 1;
            Dictionary<DateTime, int> alarmsGroupedByInterval = filter
.GroupBy(a => new DateTime(a.Year, a.Month, a.Day, a.Hour, a.Minute / 10 * 10, 0))
.ToDictionary(g => g.Key, g => g.Count());

            var intervalsAboveAverageLoad = Enumerable
                .Range(0, numIntevalsInRange)
                .Select(i =>
                {
                    var intervalStart = start.AddMinutes(i * 10);
                    // Buckets absent from the dictionary leave alarmCount at 0, so their fraction
                    // is 0 and they never count as flooded.
                    alarmsGroupedByInterval.TryGetValue(intervalStart, out var alarmCount);
                    // With zero operators a non-empty bucket gives infinity and counts as flooded,
                    // and an empty one gives NaN and does not.
                    var fraction = (double)alarmCount / operators;
                    return new { Fraction = fraction, AlarmCount = alarmCount };
                })
                .Where(a => a.Fraction > 1)
                .Sum(a => a.AlarmCount) / ((end - start).TotalHours);

            // About 2.49 becomes 2.5. With no flood intervals the sum is 0 and the result is "0".
            // ToString follows the current culture, including its decimal separator.
            return Math.Round(intervalsAboveAverageLoad, 1).ToString();
        }
    }
}
