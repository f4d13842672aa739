/*
 * Computes alarms per hour outside floods over the configured look-back range. It buckets alarm
 * start times into ten-minute intervals, keeps only intervals with fewer alarms than operators,
 * and divides their summed count by the range length in hours. All of this runs inside OnRefresh,
 * which reads the log connection string, queries the start times and stores the result as a
 * one-decimal string announced to the view.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AvgAlarmsPerHourNonFlood
{
    public class AvgAlarmsPerHourNonFloodViewModel : ConfiguredWidgetBase<AvgAlarmsPerHourNonFloodWidgetConfiguration>
    {
        private string _avgAlarmsPerHourNonFlood;

        /// <inheritdoc/>
        public override string Name => ControlCenterStringResources.Label_AvgAlarmsPerHourNonFlood;

        /// <inheritdoc/>
        public override string Description => ControlCenterStringResources.Label_AvgAlarmsPerHourNonFloodDesc;

        /// <inheritdoc/>
        public override WidgetSize Size => WidgetSize.OneByOne;

        /// <inheritdoc/>
        public override Type UserControlType => typeof(AvgAlarmsPerHourNonFloodWidget);

        /// <summary>
        /// BsonIgnore keeps the computed string out of LiteDB storage.
        /// </summary>
        [BsonIgnore]
        public string AvgAlarmsPerHourNonFlood => _avgAlarmsPerHourNonFlood;

        /// <inheritdoc/>
        public override async Task OnRefresh()
        {
            var systemConfig = GetConfiguration(Configuration.SystemName);
            if (systemConfig?.LogConnectionString is not string logConnectionString || string.IsNullOrEmpty(logConnectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }
   
            using var context = new LogViewerContext(logConnectionString);
            var end = DateTime.Now;
            var start = end.Add(Configuration.StartTimeAgo);
            // Alarms exactly at start are excluded; alarms at end are included.
            var filter = context.Strategies.Where(x => x.StartTime > start && x.StartTime <= end).Select( y => y.StartTime).ToList();
            // Floors start with the same rule as the bucket keys, so 14:05:30 becomes 14:00:00 and
            // matches the first bucket's key.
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
                    // Missing buckets leave alarmCount at 0, so an empty bucket has a fraction of
                    // 0 and passes the test below while adding nothing.
                    alarmsGroupedByInterval.TryGetValue(intervalStart, out var alarmCount);
                    // With zero operators the fraction is NaN or infinity, neither of which is
                    // below one, so the result becomes 0.
                    var fraction = (double)alarmCount / Configuration.Operators;
                    return new { Fraction = fraction, AlarmCount = alarmCount };
                })
                .Where(a => a.Fraction < 1)
                .Sum(a => a.AlarmCount) / (end - start).TotalHours;

            _avgAlarmsPerHourNonFlood = Math.Round(intervalsAboveAverageLoad, 1).ToString();

            RaisePropertyChanged(nameof(AvgAlarmsPerHourNonFlood));
            RaisePropertyChanged(nameof(SystemName));
        }
    }
}
