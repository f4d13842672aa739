/*
 * A WPF user control that builds itself from its XAML.
 */
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.PeakAlarmsPer10Min
{
    public partial class PeakAlarmsPer10MinWidget : UserControl
    {
        public PeakAlarmsPer10MinWidget()
        {
            // Named XAML elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
