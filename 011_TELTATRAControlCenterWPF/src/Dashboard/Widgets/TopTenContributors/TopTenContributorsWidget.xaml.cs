/*
 * Code-behind for a dashboard widget user control whose constructor only loads its XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributors
{
    public partial class TopTenContributorsWidget : UserControl
    {
        public TopTenContributorsWidget()
        {
            InitializeComponent();
        }
    }
}
