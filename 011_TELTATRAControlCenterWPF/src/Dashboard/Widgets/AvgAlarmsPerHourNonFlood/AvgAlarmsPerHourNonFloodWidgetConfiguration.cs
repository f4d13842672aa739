/*
 * Holds the stored settings of a dashboard widget: a show-time-range flag, an operator count and a
 * look-back window picked from a shared table of three spans. StartTimeAgo is the persisted value,
 * while CurrentTimeRange and SelectedTimeRange are LiteDB-ignored views that turn the span into
 * its label and back for a selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using System.Runtime.CompilerServices;
using TELTATRA.ControlCenter.WPF.Resources;
using LiteDB;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AvgAlarmsPerHourNonFlood
{
    public class AvgAlarmsPerHourNonFloodWidgetConfiguration : WidgetConfigurationBase
    {
        public override Type UserControlType { get; } = typeof(AvgAlarmsPerHourNonFloodConfig);

        private bool _showTimeRange;
        public bool ShowTimeRange
        {
            get => _showTimeRange;
            set
            {
                RaiseAndSetIfChanged(ref _showTimeRange, value);
            }
        }

        private int _operators;

        public int Operators
        {
            get => _operators;
            set
            {
                RaiseAndSetIfChanged(ref _operators, value);
            }
        }

        /// <summary>
        /// Shared by every instance; the keys are negative, so adding one to the current time gives
        /// an earlier time, e.g. now minus seven days.
        /// </summary>
        public static Dictionary<TimeSpan, string> TimeRanges { get; set; } = new()
        {
            {
                TimeSpan.FromDays(-1),
                ControlCenterStringResources.LastTwentyFourHoursLabel
            },
            {
                TimeSpan.FromDays(-7),
                ControlCenterStringResources.LastSevenDaysLabel
            },
            {
                TimeSpan.FromDays(-30),
                ControlCenterStringResources.LastThirtyDaysLabel
            },
        };
        /// <summary>
        /// Defaults to the first entry, minus one day, and has no change notification of its own,
        /// so SelectedTimeRange raises the label change.
        /// </summary>
        public TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;
        [BsonIgnore]
        public string CurrentTimeRange
        {
            get
            {
                // Indexer lookup, so StartTimeAgo must be one of the TimeRanges keys for this
                // getter to return a label.
                return TimeRanges[StartTimeAgo];
            }
        }

        [BsonIgnore]
        public object SelectedTimeRange
        {
            get
            {
                if (TimeRanges.TryGetValue(StartTimeAgo, out string value))
                {
                    return new KeyValuePair<TimeSpan, string>(StartTimeAgo, value);
                }

                return TimeRanges.First();
            }
            set
            {
                // A value that is not a span-label pair leaves StartTimeAgo as it was, yet the
                // label change is still raised.
                if (value is KeyValuePair<TimeSpan, string> val)
                {
                    StartTimeAgo = val.Key;
                }

                RaisePropertyChanged(nameof(CurrentTimeRange));
            }
        }

    }
}
