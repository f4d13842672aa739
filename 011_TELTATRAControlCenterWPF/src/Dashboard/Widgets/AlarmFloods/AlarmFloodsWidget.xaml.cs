/*
 * Code-behind for the AlarmFloods widget's view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AlarmFloods;

public partial class AlarmFloodsWidget : UserControl
{
    public AlarmFloodsWidget()
    {
        InitializeComponent();
    }
}
