/*
 * The constructor of this WPF user control just builds its visual tree from the XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.ChatteringFleetingAlarmsPerPeriod;

public partial class ChatteringFleetingAlarmsPerPeriodConfig : UserControl
{
    public ChatteringFleetingAlarmsPerPeriodConfig()
    {
        InitializeComponent();
    }
}
