/*
 * A WPF user control with no logic of its own; its constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.NewAlarms
{
    public partial class NewAlarmsWidget : UserControl
    {
        public NewAlarmsWidget()
        {
            InitializeComponent();
        }
    }
}
