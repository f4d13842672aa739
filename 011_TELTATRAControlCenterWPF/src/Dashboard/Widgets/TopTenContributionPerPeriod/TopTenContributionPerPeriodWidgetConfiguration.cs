using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributionPerPeriod
{
    /// <summary>
    /// Settings for the top ten tile; StartTimeAgo is persisted while the derived display
    /// properties are marked BsonIgnore.
    /// </summary>
    public class TopTenContributionPerPeriodWidgetConfiguration : WidgetConfigurationBase
    {
        /// <summary>
        ///     Zeiteinstellung mit der gestartet wird
        /// </summary>
        public TimeSpan StartTimeAgo { get; set; } = TimeRanges.First().Key;

        /// <summary>
        /// Zeigt oder verbirgt den Zeitspannenfilter
        /// </summary>
        public bool ShowTimeRange { get => _showTimeRange; set => RaiseAndSetIfChanged(ref _showTimeRange, value); }

        /// <summary>
        /// Bediener die angezeigt werden sollen
        /// </summary>
        public int Operators { get => _operators; set => RaiseAndSetIfChanged(ref _operators, value); }

        /// <summary>
        /// Die Auswahl der Zeitspannen
        /// </summary>
        public static Dictionary<TimeSpan, string> TimeRanges { get; set; } =
            new Dictionary<TimeSpan, string>
            {
                {TimeSpan.FromDays(-1), ControlCenterStringResources.LastTwentyFourHoursLabel},
                {TimeSpan.FromDays(-7), ControlCenterStringResources.LastSevenDaysLabel},
                {TimeSpan.FromDays(-30), ControlCenterStringResources.LastThirtyDaysLabel}
            };

        /// <summary>
        /// Gibt die aktuell ausgewählte Zeitspanne aus in Form von einem Label
        /// </summary>
        [BsonIgnore]
        public string CurrentTimeRange => TimeRanges[StartTimeAgo];

        /// <summary>
        /// Erlaubt es die Zeitspanne auszuwählen die angezeigt werden sollen.
        /// </summary>
        [BsonIgnore]
        public object SelectedTimeRange
        {
            get
            {
                if (TimeRanges.TryGetValue(StartTimeAgo, out string selectedTextBlockContent))
                {
                    return new KeyValuePair<TimeSpan, string>(StartTimeAgo, selectedTextBlockContent);
                }

                // Falls back to the first range so the selector still shows an entry when a stored
                // span is not in the list.
                return TimeRanges.First();
            }

            set
            {
                // Values that are not a TimeSpan and label pair leave StartTimeAgo unchanged, but
                // the label change is still raised.
                if (value is KeyValuePair<TimeSpan, string> pair)
                {
                    StartTimeAgo = pair.Key;
                }

                RaisePropertyChanged(nameof(CurrentTimeRange));
            }
        }

        private bool _showTimeRange;

        private int _operators;

        public override System.Type UserControlType { get; } = typeof(TopTenContributionPerPeriodConfig);
    }
}
