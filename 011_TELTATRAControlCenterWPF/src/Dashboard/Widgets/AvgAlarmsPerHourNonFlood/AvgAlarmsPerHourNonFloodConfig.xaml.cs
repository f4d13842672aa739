/*
 * WPF code-behind whose constructor only loads the control's XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AvgAlarmsPerHourNonFlood;

public partial class AvgAlarmsPerHourNonFloodConfig : UserControl
{
    public AvgAlarmsPerHourNonFloodConfig()
    {
        InitializeComponent();
    }
}
