/*
 * Constructing this WPF control runs InitializeComponent, which builds the elements declared in
 * its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.ChatteringFleetingAlarmsPerPeriod;

public partial class ChatteringFleetingAlarmsPerPeriodWidget : UserControl
{
    public ChatteringFleetingAlarmsPerPeriodWidget()
    {
        InitializeComponent();
    }
}
