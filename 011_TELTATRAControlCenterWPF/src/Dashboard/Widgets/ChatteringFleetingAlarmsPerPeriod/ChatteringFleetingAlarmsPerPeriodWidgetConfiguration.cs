/*
 * Stores the start date for the chattering-alarms widget and raises a change notification only
 * when a different value is set.
 */
using System;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.ChatteringFleetingAlarmsPerPeriod
{
    public class ChatteringFleetingAlarmsPerPeriodWidgetConfiguration : WidgetConfigurationBase
    {
        public override Type UserControlType { get; } = typeof(ChatteringFleetingAlarmsPerPeriodConfig);

        /// <summary>
        /// Keeps the time of day at construction, but the view model sends only the date part.
        /// </summary>
        private DateTime _startDate = DateTime.Now.AddDays(-7); // default to previous week

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                RaiseAndSetIfChanged(ref _startDate, value);
            }
        }
    }
}
