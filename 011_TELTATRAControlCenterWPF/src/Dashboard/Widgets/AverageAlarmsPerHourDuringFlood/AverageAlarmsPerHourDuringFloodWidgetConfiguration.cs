/*
 * Holds the settings for the flood-period average widget: whether to show the time range, how many
 * operators there are and how far back to look. StartTimeAgo stores the chosen look-back as a
 * negative TimeSpan, which is a key of the static TimeRanges table that every instance shares.
 * SelectedTimeRange and CurrentTimeRange translate between that key and the label the view shows.
 */
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerHourDuringFlood
{
    public class AverageAlarmsPerHourDuringFloodWidgetConfiguration : WidgetConfigurationBase
    {
        private bool _showTimeRange;
        private int _operators;

        /// <inheritdoc/>
        public override Type UserControlType => typeof(AverageAlarmsPerHourDuringFloodConfig);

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
            // Falls back to the first table entry when StartTimeAgo is not a key, so the selector
            // always has a pair; CurrentTimeRange's indexer would instead throw
            // KeyNotFoundException for such a value.
            get => TimeRanges.TryGetValue(StartTimeAgo, out var range)
                ? new KeyValuePair<TimeSpan, string>(StartTimeAgo, range)
                : TimeRanges.First();
            set
            {
                // A value that is not a TimeSpan-to-string pair changes nothing, yet the label
                // change is still announced.
                if (value is KeyValuePair<TimeSpan, string> item)
                {
                    StartTimeAgo = item.Key;
                }
                // StartTimeAgo raises no change event of its own, so the dependent label is
                // announced here.
                RaisePropertyChanged(nameof(CurrentTimeRange));
            }
        }

        /// <summary>
        /// A ten-minute bucket counts as a flood when its alarm count is strictly above this
        /// number.
        /// </summary>
        public int Operators
        {
            get => _operators;
            set => RaiseAndSetIfChanged(ref _operators, value);
        }

        /// <summary>
        /// How far back to start considering alarms
        /// </summary>
        public TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;

        /// <summary>
        /// Mapping time ranges to users friendly labels
        /// </summary>
        public static Dictionary<TimeSpan, string> TimeRanges { get; set; } = new()
        {
            { TimeSpan.FromDays(-1), ControlCenterStringResources.LastTwentyFourHoursLabel },
            { TimeSpan.FromDays(-7), ControlCenterStringResources.LastSevenDaysLabel },
            { TimeSpan.FromDays(-30), ControlCenterStringResources.LastThirtyDaysLabel }
        };
    }
}
