/*
 * Configuration for the current-alarm-counts widget that adds only the editor view type to the
 * base settings.
 */
using System;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.CurrentAlarmCounts
{
    public class CurrentAlarmCountsWidgetConfiguration : WidgetConfigurationBase
    {
        public override Type UserControlType { get; } = typeof(CurrentAlarmCountsConfig);
    }
}
