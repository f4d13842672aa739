/*
 * The constructor of this WPF user control does nothing but call InitializeComponent for its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.FloodPerPeriodPercentage;

public partial class FloodPerPeriodPercentageWidget : UserControl
{
    public FloodPerPeriodPercentageWidget()
    {
        InitializeComponent();
    }
}
