/*
 * Defines a widget that shows the average number of alarms per chosen period, such as per hour,
 * over a chosen look-back range, together with its configuration. The configuration stores the
 * range as a negative TimeSpan keyed in TimeRanges and the period as a positive TimeSpan keyed in
 * Periods. For each of the two, a Selected property and a Current property map between the key and
 * its label. On refresh the view model counts alarms that started since now plus the range and
 * divides by the number of periods in the range. It truncates the result to two decimals and
 * announces the new value.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.Dispatcher.Log.Model;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerPeriod
{
    /// <summary>
    /// Both static tables are shared by every instance, and StartTimeAgo and Period must each be
    /// one of their keys, or the Current properties throw KeyNotFoundException.
    /// </summary>
    public class AverageAlarmsPerPeriodViewModelConfiguration : WidgetConfigurationBase
    {
        private bool _showTimeRange;

        public override Type UserControlType => typeof(AverageAlarmsPerPeriodConfig);

        public bool ShowTimeRange
        {
            get => _showTimeRange;
            set => RaiseAndSetIfChanged(ref _showTimeRange, value);
        }

        /// <summary>
        /// Used to bind current time range
        /// </summary>
        [BsonIgnore]
        public string CurrentTimeRange => TimeRanges[StartTimeAgo];

        /// <summary>
        /// Used to bind current time range as a dictionary pair
        /// </summary>
        [BsonIgnore]
        public object SelectedTimeRange
        {
            // Falls back to the first range entry when StartTimeAgo is not a key, so the selector
            // always has a pair to show.
            get => TimeRanges.TryGetValue(StartTimeAgo, out var range)
                ? new KeyValuePair<TimeSpan, string>(StartTimeAgo, range)
                : TimeRanges.First();
            set
            {
                // Values that are not a TimeSpan-to-string pair change nothing, but the label
                // change is still raised.
                if (value is KeyValuePair<TimeSpan, string> item)
                {
                    StartTimeAgo = item.Key;
                }
                RaisePropertyChanged(nameof(CurrentTimeRange));
            }
        }

        /// <summary>
        /// Used to bind current period
        /// </summary>
        [BsonIgnore]
        public string CurrentPeriod => Periods[Period];

        /// <summary>
        /// Used to bind current period as a dictionary pair
        /// </summary>
        [BsonIgnore]
        public object SelectedPeriod
        {
            // Same fallback for Period: an unknown value shows the first period entry.
            get => Periods.TryGetValue(Period, out var period)
                ? new KeyValuePair<TimeSpan, string>(Period, period)
                : Periods.First();
            set
            {
                if (value is KeyValuePair<TimeSpan, string> item)
                {
                    Period = item.Key;
                }

                // Period raises no change event of its own, so its label is announced here after
                // the assignment.
                RaisePropertyChanged(nameof(CurrentPeriod));
            }
        }

        /// <summary>
        /// How far back to start considering alarms
        /// </summary>
        public TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;

        /// <summary>
        /// Time Period
        /// </summary>
        public TimeSpan Period { get; set; } = Periods.First().Key;

        /// <summary>
        /// Mapping time ranges to users friendly labels
        /// </summary>
        public static Dictionary<TimeSpan, string> TimeRanges { get; set; } = new()
        {
            { TimeSpan.FromDays(-1), ControlCenterStringResources.LastTwentyFourHoursLabel },
            { TimeSpan.FromDays(-7), ControlCenterStringResources.LastSevenDaysLabel },
            { TimeSpan.FromDays(-30), ControlCenterStringResources.LastThirtyDaysLabel }
        };

        /// <summary>
        /// Mapping period ranges to users friendly labels
        /// </summary>
        public static Dictionary<TimeSpan, string> Periods { get; set; } = new()
        {
            { TimeSpan.FromMinutes(10), ControlCenterStringResources.Label_TenMinutes },
            { TimeSpan.FromHours(1), ControlCenterStringResources.Label_OneHour },
            { TimeSpan.FromDays(1), ControlCenterStringResources.Label_OneDay }
        };
    }

    public class AverageAlarmsPerPeriodViewModel : ConfiguredWidgetBase<AverageAlarmsPerPeriodViewModelConfiguration>
    {
        private double _value;

        /// <inheritdoc/>
        public override string Name => "Average Alarms Per Period";

        /// <inheritdoc/>
        public override string Description => "Displays the average alarm rate per period within the specified time range";

        /// <inheritdoc/>
        public override WidgetSize Size => WidgetSize.OneByOne;

        /// <inheritdoc/>
        public override Type UserControlType => typeof(AverageAlarmsPerPeriodWidget);

        /// <summary>
        /// BsonIgnore keeps the computed average out of LiteDB storage; it exists only after a
        /// refresh.
        /// </summary>
        [BsonIgnore]
        public double Value => _value;

        public override async Task OnRefresh()
        {
            var systemConfig = GetConfiguration(Configuration.SystemName);
            // A null configuration, a missing connection string and an empty one all throw before
            // the context is opened.
            if (systemConfig?.LogConnectionString is not string logConnectionString || string.IsNullOrEmpty(logConnectionString))
            {
                throw new Exception("Connection String Is Invalid");
            }

            using LogViewerContext context = new(logConnectionString);

            // StartTimeAgo is negative, so this is a moment in the past, for example seven days
            // before now.
            var startTime = DateTime.Now.Add(Configuration.StartTimeAgo);
            // Counts alarms strictly after startTime with no upper bound, using the CountAsync
            // extension from System.Data.Entity, which is awaited.
            var numAlarms = await context.Strategies.CountAsync(x => x.StartTime > startTime);
            // Negating the negative range's ticks gives its positive length, and long division
            // gives the number of whole periods in it. Seven days by one hour is 168, thirty days
            // by ten minutes is 4320 and one day by one day is 1. Every pairing of the two tables
            // divides evenly, so nothing is lost.
            var denominator = -1L * Configuration.StartTimeAgo.Ticks / Configuration.Period.Ticks;
            _value = (double)numAlarms / denominator;

            // Truncates rather than rounds to two decimals: 1000 alarms over 168 periods is
            // 5.952..., which times 100 is 595.23..., truncates to 595 and becomes 5.95.
            _value = Math.Truncate(_value * 100) / 100;

            // Both events follow the final assignment, so bindings read the truncated value and
            // not the intermediate one.
            RaisePropertyChanged(nameof(Value));
            RaisePropertyChanged(nameof(SystemName));
        }
    }
}
