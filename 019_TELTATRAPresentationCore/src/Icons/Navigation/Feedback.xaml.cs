using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Navigation
{
    /// <summary>
    /// Interaction logic for Feedback.xaml
    /// </summary>
    public partial class Feedback : UserControl
    {
        public Feedback()
        {
            InitializeComponent();
        }
    }
}
