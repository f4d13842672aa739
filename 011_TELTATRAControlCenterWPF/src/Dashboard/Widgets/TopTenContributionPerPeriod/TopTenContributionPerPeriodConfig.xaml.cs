/*
 * Code-behind for a dashboard widget's configuration user control; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributionPerPeriod
{
    public partial class TopTenContributionPerPeriodConfig : UserControl
    {
        public TopTenContributionPerPeriodConfig()
        {
            InitializeComponent();
        }
    }
}
