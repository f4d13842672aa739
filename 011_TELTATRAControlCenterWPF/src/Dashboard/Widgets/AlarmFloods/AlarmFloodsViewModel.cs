/*
 * Counts how many ten-minute intervals in the configured look-back range had more alarms start
 * than there are operators, and exposes that count for the widget to display. OnRefresh reads the
 * system's log connection string and loads the start times of alarms between now plus the negative
 * StartTimeAgo and now. It passes them to CountFloodIntervals, which buckets them by ten minutes
 * and counts the buckets above the operator count. The result is stored in _value and announced
 * through property-change events so the bound view reloads it.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AlarmFloods
{
    public class AlarmFloodsViewModel : ConfiguredWidgetBase<AlarmFloodsWidgetConfiguration>
    {
        private int _value;

        /// <inheritdoc/>
        public override string Name => ControlCenterStringResources.AlarmFloodsWidgetName;

        /// <inheritdoc/>
        public override string Description => ControlCenterStringResources.AlarmFloodsWidgetDescription;

        /// <inheritdoc/>
        public override WidgetSize Size => WidgetSize.OneByOne;

        /// <inheritdoc/>
        public override Type UserControlType => typeof(AlarmFloodsWidget);

        /// <summary>
        /// BsonIgnore keeps this computed count out of what LiteDB stores for the widget, so it
        /// exists only after a refresh has run.
        /// </summary>
        [BsonIgnore]
        public int Value => _value;

        /// <inheritdoc/>
        public override async Task OnRefresh()
        {
            var systemConfig = GetConfiguration(Configuration.SystemName);
            // A null system configuration, a missing connection string and an empty one all raise
            // the same exception before any query is made.
            if (systemConfig?.LogConnectionString is not string logConnectionString || string.IsNullOrEmpty(logConnectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }

            using var context = new LogViewerContext(logConnectionString);
            var end = DateTime.Now;
            // StartTimeAgo is negative, for example minus one day, so adding it moves start into
            // the past.
            var start = end.Add(Configuration.StartTimeAgo);
            // Only alarms strictly after start and up to end are kept, so the first bucket holds
            // only the part of its ten minutes that lies inside the range.
            var filter = context.Strategies.Where(x => x.StartTime > start && x.StartTime <= end).Select( y => y.StartTime).ToList();
            _value = CountFloodIntervals(filter, start, Configuration.StartTimeAgo, Configuration.Operators);

            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(SystemName));
        }

        /// <summary>
        /// The ten-minute intervals from start over the range in which the alarms that started
        /// outnumber the operators.
        /// </summary>
        internal static int CountFloodIntervals(List<DateTime> filter, DateTime start, TimeSpan startTimeAgo, int operators)
        {
            // startTimeAgo is negative, so subtracting it adds the range back: a start of 08:37
            // with minus one day gives an end of 08:37 the next day, the caller's end.
            var end = start - startTimeAgo;
            // Floors start to its ten-minute boundary and drops seconds, using the same rule as
            // the alarm keys so the two line up. For example, 08:37:45 becomes 08:30:00; the 1447
            // minutes from there to the end then give 144 plus one, or 145 intervals.
            start = new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute / 10 * 10, 0);
            // Counted from the floored start so the last slot is the one that holds the end time.
            var numIntevalsInRange = (int)((end - start).TotalMinutes / 10) + 1;
            Dictionary<DateTime, int> alarmsGroupedByInterval = filter
                .GroupBy(a => new DateTime(a.Year, a.Month, a.Day, a.Hour, a.Minute / 10 * 10, 0))
                .ToDictionary(g => g.Key, g => g.Count());

            var intervalsAboveAverageLoad = Enumerable
                .Range(0, numIntevalsInRange)
                .Select(i =>
                {
                    var intervalStart = start.AddMinutes(i * 10);
                    // A bucket with no alarms is absent from the dictionary, so TryGetValue leaves
                    // alarmCount at 0.
                    alarmsGroupedByInterval.TryGetValue(intervalStart, out var alarmCount);
                    // Only a ratio strictly above one counts: with three operators, four alarms
                    // give 1.33 and count, while three give 1.0 and do not. With zero operators a
                    // non-empty bucket gives infinity and counts, and an empty one gives NaN and
                    // does not.
                    return (double)alarmCount / operators;
                })
                .Where(ratio => ratio > 1)
                .Count();

            return intervalsAboveAverageLoad;
        }
    }
}
