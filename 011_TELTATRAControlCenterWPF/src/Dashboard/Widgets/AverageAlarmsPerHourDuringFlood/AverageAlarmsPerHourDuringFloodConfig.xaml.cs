/*
 * Code-behind holding no logic; the constructor only loads the paired XAML.
 */
namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AverageAlarmsPerHourDuringFlood;

public partial class AverageAlarmsPerHourDuringFloodConfig
{
    public AverageAlarmsPerHourDuringFloodConfig()
    {
        InitializeComponent();
    }
}
