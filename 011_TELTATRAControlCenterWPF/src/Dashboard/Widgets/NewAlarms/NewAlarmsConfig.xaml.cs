/*
 * Code-behind for a WPF user control whose whole layout is declared in its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.NewAlarms
{
    public partial class NewAlarmsConfig : UserControl
    {
        public NewAlarmsConfig()
        {
            InitializeComponent();
        }
    }
}
