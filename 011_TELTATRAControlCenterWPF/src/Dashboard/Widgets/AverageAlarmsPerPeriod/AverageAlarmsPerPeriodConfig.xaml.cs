/*
 * Code-behind with no state; construction just instantiates the markup.
 */
namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerPeriod;

public partial class AverageAlarmsPerPeriodConfig
{
    public AverageAlarmsPerPeriodConfig()
    {
        InitializeComponent();
    }
}
