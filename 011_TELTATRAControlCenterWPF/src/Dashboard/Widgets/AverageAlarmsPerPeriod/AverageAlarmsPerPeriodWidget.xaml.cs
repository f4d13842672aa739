/*
 * Adds nothing beyond loading its XAML when constructed.
 */
namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerPeriod;

public partial class AverageAlarmsPerPeriodWidget
{
    public AverageAlarmsPerPeriodWidget()
    {
        InitializeComponent();
    }
}
