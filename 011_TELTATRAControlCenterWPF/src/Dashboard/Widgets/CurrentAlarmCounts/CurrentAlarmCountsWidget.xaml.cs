/*
 * A WPF user control whose constructor just loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.CurrentAlarmCounts;

public partial class CurrentAlarmCountsWidget : UserControl
{
    public CurrentAlarmCountsWidget()
    {
        InitializeComponent();
    }
}
