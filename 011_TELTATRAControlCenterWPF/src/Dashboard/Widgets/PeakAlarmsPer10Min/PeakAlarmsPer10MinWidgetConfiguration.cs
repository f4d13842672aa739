/*
 * Holds the start date for the peak-alarms widget. It defaults to seven days before the
 * configuration object is created and raises a change notice when set.
 */
using System;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.PeakAlarmsPer10Min
{
    public class PeakAlarmsPer10MinWidgetConfiguration : WidgetConfigurationBase
    {
        public override Type UserControlType => typeof(PeakAlarmsPer10MinConfig);

        private DateTime _startDate = DateTime.Now.AddDays(-7);

        public DateTime StartDate
        {
            get => _startDate;
            set => this.RaiseAndSetIfChanged(ref _startDate, value);
        }
    }
}
