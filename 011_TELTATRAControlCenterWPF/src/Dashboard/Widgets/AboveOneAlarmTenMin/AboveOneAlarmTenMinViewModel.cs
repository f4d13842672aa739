/*
 * Measures how often alarm load exceeded operator capacity. OnRefresh loads strategy start times
 * from the configured log database for the look-back window and buckets them into 10-minute slots.
 * It then reports, as a percent string in Value, the share of slots whose starts per operator are
 * above one. SystemName, StartTimeAgo and Operators come from the widget configuration.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AboveOneAlarmTenMin
{
    public class AboveOneAlarmTenMinViewModel : ConfiguredWidgetBase<AboveOneAlarmTenMinWidgetConfiguration>
    {
        private string _value;
        public override WidgetSize Size { get; }
        public override string Name { get; } = ControlCenterStringResources.AboveOneAlarmTenMinWidgetName;
        public override string Description { get; } = ControlCenterStringResources.AboveOneAlarmTenMinWidgetDescription;
        public override Type UserControlType { get; } = typeof(AboveOneAlarmTenMinWidget);

        /// <summary>
        /// Excluded from LiteDB storage, so the percent is rebuilt on each refresh.
        /// </summary>
        [BsonIgnore]
        public string Value => _value;

        public override async Task OnRefresh()
        {
            // A missing configuration for SystemName and an empty string both lead to the
            // exception below.
            var connStr = GetConfiguration(Configuration.SystemName)?.LogConnectionString;

            if (string.IsNullOrEmpty(connStr))
            {
                throw new Exception("Connection String Is Invalid");
            }

            using (LogViewerContext db = new LogViewerContext(connStr))
            {
                DateTime endTime = DateTime.Now;
                // StartTimeAgo is negative, so with now at 10:05 and one day chosen this gives
                // 10:05 yesterday. The query below filters on this unrounded moment.
                DateTime startTime = endTime.Add(Configuration.StartTimeAgo);
                List<DateTime> startStrategies = db.Strategies.Where(x => x.StartTime > startTime && x.StartTime <= endTime).Select(x => x.StartTime).ToList();
                // Round startTime to start of the first interval
                startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, startTime.Hour, (startTime.Minute / 10) * 10, 0);

                // Count the intervals up to the current time, including the last partial one
                int totalIntervals = (int)Math.Ceiling(Math.Abs((endTime - startTime).TotalMinutes) / 10);

                // Group alarms by 10-minute intervals
                var alarmsGroupedByInterval = startStrategies
                    .GroupBy(a => new DateTime(a.Year, a.Month, a.Day, a.Hour, (a.Minute / 10) * 10, 0))
                    .ToDictionary(g => g.Key, g => g.Count());

                // 3 starts with 2 operators give 1.5, while 2 with 2 give 1.0, which is not
                // counted. With Operators at 0, an empty slot gives NaN (not counted) and any
                // start gives infinity (counted).
                var overCapacity = Enumerable.Range(0, totalIntervals).Select(i =>
                {
                    // With the rounded start at 10:00 yesterday and now at 10:05, the span is 1445
                    // minutes, giving 145 slots. Each slot start is floored the same way as the
                    // grouping keys, so the lookup matches exactly.
                    DateTime intervalStart = startTime.AddMinutes(i * 10);

                    // Get alarm count for this interval
                    alarmsGroupedByInterval.TryGetValue(intervalStart, out int alarmsLastTenMinutes);

                    // Check if the alarm count exceeds operator capacity
                    return (double)alarmsLastTenMinutes / Configuration.Operators;
                }).ToList();

                // For example, 29 of 145 slots above one gives 0.2, which the % format shows as
                // "20%".
                var endValue = (overCapacity.Where(ratio => ratio > 1).Count() / ((double)totalIntervals)).ToString("0.##%");
                _value = endValue;
                RaisePropertyChanged("Value");
                RaisePropertyChanged("SystemName");
            }
        }
    }
}
