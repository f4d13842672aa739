using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for Report.xaml
    /// </summary>
    public partial class Report : UserControl
    {
        public Report()
        {
            InitializeComponent();
        }
    }
}
