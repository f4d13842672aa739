using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.StandingAlarms
{
    /// <summary>
    /// Interaction logic for StandingAlarmsConfig.xaml.
    /// </summary>
    public partial class StandingAlarmsConfig : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandingAlarmsConfig"/> class.
        /// </summary>
        public StandingAlarmsConfig()
        {
            // Loads the layout defined in StandingAlarmsConfig.xaml. The markup is empty, so the
            // panel shows no content until elements are added there.
            InitializeComponent();
        }
    }
}
