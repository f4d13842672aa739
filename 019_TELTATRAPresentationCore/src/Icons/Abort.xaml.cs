using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for Abort.xaml
    /// </summary>
    public partial class Abort : UserControl
    {
        public Abort()
        {
            InitializeComponent();
        }
    }
}
