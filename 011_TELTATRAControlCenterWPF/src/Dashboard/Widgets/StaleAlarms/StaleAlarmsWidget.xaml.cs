/*
 * A WPF user control; constructing it just builds the visual tree described in its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StaleAlarms
{
    public partial class StaleAlarmsWidget : UserControl
    {
        public StaleAlarmsWidget()
        {
            InitializeComponent();
        }
    }
}
