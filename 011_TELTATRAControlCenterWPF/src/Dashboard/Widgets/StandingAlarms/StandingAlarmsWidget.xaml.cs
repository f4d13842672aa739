using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StandingAlarms
{
    /// <summary>
    /// Interaction logic for StandingAlarmsWidget.xaml.
    /// </summary>
    public partial class StandingAlarmsWidget : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandingAlarmsWidget"/> class.
        /// </summary>
        public StandingAlarmsWidget()
        {
            // Loads the layout defined in StandingAlarmsWidget.xaml. The markup is empty, so the
            // widget renders nothing until elements are added.
            InitializeComponent();
        }
    }
}
