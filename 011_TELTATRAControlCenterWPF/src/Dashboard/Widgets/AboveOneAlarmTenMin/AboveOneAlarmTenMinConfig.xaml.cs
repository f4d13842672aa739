/*
 * Code-behind for the AboveOneAlarmTenMin settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AboveOneAlarmTenMin;

public partial class AboveOneAlarmTenMinConfig : UserControl
{
    public AboveOneAlarmTenMinConfig()
    {
        InitializeComponent();
    }
}
