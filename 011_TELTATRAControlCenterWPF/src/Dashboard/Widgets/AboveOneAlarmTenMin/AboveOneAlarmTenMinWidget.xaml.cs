/*
 * Code-behind for the AboveOneAlarmTenMin widget's view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AboveOneAlarmTenMin;

public partial class AboveOneAlarmTenMinWidget : UserControl
{
    public AboveOneAlarmTenMinWidget()
    {
        InitializeComponent();
    }
}
