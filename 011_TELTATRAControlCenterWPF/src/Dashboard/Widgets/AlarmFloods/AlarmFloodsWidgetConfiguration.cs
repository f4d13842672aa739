/*
 * Holds the alarm-floods widget settings, with the same shape as
 * AboveOneAlarmTenMinWidgetConfiguration: a look-back span chosen from its own TimeRanges table,
 * an operator count and a show-time-range flag. SelectedTimeRange maps between the stored span and
 * the key/value pair a selector binds to. It raises CurrentTimeRange because StartTimeAgo does not
 * notify on its own.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AlarmFloods
{
    public class AlarmFloodsWidgetConfiguration : WidgetConfigurationBase
    {
        /// <summary>
        /// Negative spans: adding one to the current time moves back one, seven or thirty days. The
        /// first entry is the default for StartTimeAgo.
        /// </summary>
        public static Dictionary<TimeSpan, string> TimeRanges { get; set; } = new Dictionary<TimeSpan, string>
        {
            { TimeSpan.FromDays(-1), ControlCenterStringResources.LastTwentyFourHoursLabel},
            { TimeSpan.FromDays(-7), ControlCenterStringResources.LastSevenDaysLabel },
            { TimeSpan.FromDays(-30), ControlCenterStringResources.LastThirtyDaysLabel}
        };

        public override Type UserControlType => typeof(AlarmFloodsConfig);

        public TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;

        private bool _showTimeRange;

        public bool ShowTimeRange
        {
            get => _showTimeRange;
            set { this.RaiseAndSetIfChanged(ref _showTimeRange, value); }
        }

        private int _operators;
        public int Operators
        {
            get => _operators;
            set { this.RaiseAndSetIfChanged(ref _operators, value); }
        }

        /// <summary>
        /// Throws if StartTimeAgo is not a key of TimeRanges, whereas SelectedTimeRange falls back
        /// to the first entry.
        /// </summary>
        [BsonIgnore]
        public string CurrentTimeRange => TimeRanges[StartTimeAgo];

        [BsonIgnore]
        public object SelectedTimeRange
        {
            get
            {
                if (TimeRanges.TryGetValue(StartTimeAgo, out var range))
                    return new KeyValuePair<TimeSpan, string>(StartTimeAgo, range);
                else
                    return TimeRanges.First();
            }
            set
            {
                // Other value types are ignored, but CurrentTimeRange is still announced.
                if (value is KeyValuePair<TimeSpan, string> v)
                {
                    StartTimeAgo = v.Key;
                }

                RaisePropertyChanged("CurrentTimeRange");
            }
        }
    }
}
