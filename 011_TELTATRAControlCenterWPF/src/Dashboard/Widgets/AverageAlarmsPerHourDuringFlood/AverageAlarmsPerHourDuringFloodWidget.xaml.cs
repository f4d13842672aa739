/*
 * Partial class whose only work is building its XAML-defined content at construction.
 */
namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerHourDuringFlood;

public partial class AverageAlarmsPerHourDuringFloodWidget
{
    public AverageAlarmsPerHourDuringFloodWidget()
    {
        InitializeComponent();
    }
}
