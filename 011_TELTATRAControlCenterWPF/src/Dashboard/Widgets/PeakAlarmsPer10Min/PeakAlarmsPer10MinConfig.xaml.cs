/*
 * Code-behind for a WPF user control; all of its content comes from its XAML markup.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.PeakAlarmsPer10Min
{
    public partial class PeakAlarmsPer10MinConfig : UserControl
    {
        public PeakAlarmsPer10MinConfig()
        {
            InitializeComponent();
        }
    }
}
