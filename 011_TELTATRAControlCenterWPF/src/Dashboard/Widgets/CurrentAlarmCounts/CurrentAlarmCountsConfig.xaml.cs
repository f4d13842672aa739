/*
 * The constructor only calls InitializeComponent to load this user control's XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.CurrentAlarmCounts;

public partial class CurrentAlarmCountsConfig : UserControl
{
    public CurrentAlarmCountsConfig()
    {
        InitializeComponent();
    }
}
