using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for InactiveAcked.xaml
    /// </summary>
    public partial class InactiveAcked : UserControl
    {
        public InactiveAcked()
        {
            InitializeComponent();
        }
    }
}
