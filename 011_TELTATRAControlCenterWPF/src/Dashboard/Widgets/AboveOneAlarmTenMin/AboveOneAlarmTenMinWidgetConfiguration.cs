/*
 * Holds the above-one-alarm widget settings: the look-back span StartTimeAgo, the operator count
 * used as capacity, and a show-time-range flag. A selector binds to the span as a key/value pair
 * from the static TimeRanges table. StartTimeAgo itself raises no change notification, so a change
 * made through SelectedTimeRange raises CurrentTimeRange instead.
 */
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using System;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AboveOneAlarmTenMin
{
    public class AboveOneAlarmTenMinWidgetConfiguration : WidgetConfigurationBase
    {
        private bool _showTimeRange;
        private int _operators;

        public override Type UserControlType { get; } = typeof(AboveOneAlarmTenMinConfig);
        /// <summary>
        /// Defaults to the first entry TimeRanges enumerates, the one-day span.
        /// </summary>
        public TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;

        public bool ShowTimeRange
        {
            get => _showTimeRange;
            set { this.RaiseAndSetIfChanged(ref _showTimeRange, value); }
        }

        public int Operators
        {
            get => _operators;
            set { this.RaiseAndSetIfChanged(ref _operators, value); }
        }

        /// <summary>
        /// Indexes TimeRanges directly, so reading it throws unless StartTimeAgo is one of its
        /// keys.
        /// </summary>
        [BsonIgnore]
        public string CurrentTimeRange => TimeRanges[StartTimeAgo];

        [BsonIgnore]
        public object SelectedTimeRange
        {
            get
            {
                // A span outside the table falls back to the first entry, so the selector still
                // shows a choice.
                if (TimeRanges.TryGetValue(StartTimeAgo, out var range))
                    return new KeyValuePair<TimeSpan, string>(StartTimeAgo, range);
                else
                    return TimeRanges.First();
            }
            set
            {
                // Values of another type leave StartTimeAgo unchanged, yet the notification below
                // is still raised.
                if (value is KeyValuePair<TimeSpan, string> v)
                {
                    StartTimeAgo = v.Key;
                }

                RaisePropertyChanged("CurrentTimeRange");
            }
        }

        /// <summary>
        /// Keys are negative, so adding one to the current time gives the start of the window.
        /// </summary>
        public static Dictionary<TimeSpan, string> TimeRanges { get; set; } = new Dictionary<TimeSpan, string> {
            { TimeSpan.FromDays(-1), ControlCenterStringResources.LastTwentyFourHoursLabel},
            { TimeSpan.FromDays(-7), ControlCenterStringResources.LastSevenDaysLabel },
            { TimeSpan.FromDays(-30), ControlCenterStringResources.LastThirtyDaysLabel}
        };
    }
}
