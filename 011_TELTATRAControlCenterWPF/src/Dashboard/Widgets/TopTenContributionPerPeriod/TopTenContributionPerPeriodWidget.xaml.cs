using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Dashboard.Widgets.TopTenContributionPerPeriod
{
    /// <summary>
    /// Widget for Top Ten Contributors Per Period.
    /// </summary>
    public partial class TopTenContributionPerPeriodWidget : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TopTenContributionPerPeriodWidget"/> class.
        /// </summary>
        public TopTenContributionPerPeriodWidget()
        {
            // InitializeComponent is generated from the paired XAML file and loads its markup into
            // this control. Any code that reads named elements must run after this call, since
            // they are not set before it.
            InitializeComponent();
        }
    }
}
