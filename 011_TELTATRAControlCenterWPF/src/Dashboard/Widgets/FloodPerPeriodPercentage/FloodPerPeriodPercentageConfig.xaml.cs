/*
 * Code-behind whose constructor has a single step: InitializeComponent loads the XAML-declared
 * content.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.FloodPerPeriodPercentage;

public partial class FloodPerPeriodPercentageConfig : UserControl
{
    public FloodPerPeriodPercentageConfig()
    {
        InitializeComponent();
    }
}
