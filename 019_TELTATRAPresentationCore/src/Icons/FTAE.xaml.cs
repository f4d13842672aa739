using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for FTAE.xaml
    /// </summary>
    public partial class FTAE : UserControl
    {
        public FTAE()
        {
            InitializeComponent();
        }
    }
}
