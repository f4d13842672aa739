/*
 * Code-behind for a WPF user control; its constructor does nothing beyond loading the XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AvgAlarmsPerHourNonFlood;

public partial class AvgAlarmsPerHourNonFloodWidget : UserControl
{
    public AvgAlarmsPerHourNonFloodWidget()
    {
        InitializeComponent();
    }
}
