/*
 * Holds the stale-alarms widget settings: the chosen look-back span, offered as seven or thirty
 * days, and whether it is displayed. StartTimeAgo is the persisted value. CurrentTimeRange and
 * SelectedTimeRange are derived from it, and LiteDB skips them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StaleAlarms
{
    public class StaleAlarmsWidgetConfiguration : WidgetConfigurationBase
    {
        private bool _showTimeRange;

        /// <summary>
        /// Shared by every instance. The keys are negative so StaleAlarmsViewModel.StartTime can
        /// add one to the current time.
        /// </summary>
        public static Dictionary<TimeSpan, string> TimeRanges { get; set; } = new Dictionary<TimeSpan, string>()
        {
            [TimeSpan.FromDays(-7)] = ControlCenterStringResources.LastSevenDaysLabel,
            [TimeSpan.FromDays(-30)] = ControlCenterStringResources.LastThirtyDaysLabel,
        };

        public override Type UserControlType { get; } = typeof(StaleAlarmsConfig);
        public bool ShowTimeRange
        {
            get => this._showTimeRange;
            set => this.RaiseAndSetIfChanged(ref this._showTimeRange, value);
        }

        /// <summary>
        /// Defaults to the first entry of TimeRanges, minus seven days.
        /// </summary>
        public TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;
        [LiteDB.BsonIgnore]
        public string CurrentTimeRange => TimeRanges[this.StartTimeAgo];
        [LiteDB.BsonIgnore]
        public object SelectedTimeRange
        {
            get
            {
                // An unknown span falls back to the first entry instead of throwing.
                if (TimeRanges.TryGetValue(this.StartTimeAgo, out var text))
                {
                    return new KeyValuePair<TimeSpan, string>(this.StartTimeAgo, text);
                }
                else
                {
                    return TimeRanges.First();
                }
            }
            set
            {
                if (value is KeyValuePair<TimeSpan, string> timeRange)
                {
                    this.StartTimeAgo = timeRange.Key;
                }
                // Raised even when value was not a matching pair, leaving StartTimeAgo unchanged.
                this.RaisePropertyChanged(nameof(CurrentTimeRange));
            }
        }
    }
}
