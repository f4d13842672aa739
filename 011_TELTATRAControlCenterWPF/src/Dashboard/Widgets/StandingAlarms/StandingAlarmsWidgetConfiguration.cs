using System;
using LiteDB;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StandingAlarms
{
    /// <summary>
    /// Settings for the standing alarms tile; only the hour count and visibility flag are
    /// persisted.
    /// </summary>
    public class StandingAlarmsWidgetConfiguration : WidgetConfigurationBase
    {
        private bool _showTimeRange;

        private int _selectedHours;

        /// <summary>
        ///     Gibt den Type der zugehörigen ContentControl an
        /// </summary>
        public override Type UserControlType => typeof(StandingAlarmsConfig);

        /// <summary>
        ///     Gibt den Text der aktuell ausgewählten Zeitspanne an
        /// </summary>
        [BsonIgnore]
        public string CurrentTimeRange => string.Format(ControlCenterStringResources.Label_StandingAlarmHourDisplay, SelectedHours);

        /// <summary>
        ///     Weißt an die Zeitspanne und deren Einstellungen anzuzeigen
        /// </summary>
        public bool ShowTimeRange
        {
            get => _showTimeRange;
            set => RaiseAndSetIfChanged(ref _showTimeRange, value);
        }

        /// <summary>
        ///     Gibt die Anzahl der ausgewählten Stunden an
        /// </summary>
        public int SelectedHours
        {
            get
            {
                // An unset or zero value reads as one hour so the tile never queries an empty
                // window.
                if (_selectedHours == 0)
                {
                    return 1;
                }

                return _selectedHours;
            }

            set
            {
                RaiseAndSetIfChanged(ref _selectedHours, value);
                // CurrentTimeRange is formatted from SelectedHours, so the label is refreshed
                // whenever the hours change.
                RaisePropertyChanged(nameof(CurrentTimeRange));
            }
        }
    }
}
