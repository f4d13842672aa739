/*
 * Code-behind for the TopTenContributors settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributors;

public partial class TopTenContributorsConfig : UserControl
{
    public TopTenContributorsConfig()
    {
        InitializeComponent();
    }
}
