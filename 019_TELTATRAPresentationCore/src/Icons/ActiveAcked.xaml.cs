using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for ActiveAcked.xaml
    /// </summary>
    public partial class ActiveAcked : UserControl
    {
        public ActiveAcked()
        {
            InitializeComponent();
        }
    }
}
