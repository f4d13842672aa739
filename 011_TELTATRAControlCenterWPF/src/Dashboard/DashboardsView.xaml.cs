/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard
{
    public partial class DashboardsView : UserControl
    {
        public DashboardsView()
        {
            InitializeComponent();
        }
    }
}
