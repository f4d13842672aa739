using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Navigation
{
    /// <summary>
    /// Interaction logic for TELTATRA.xaml
    /// </summary>
    public partial class TELTATRA : UserControl
    {
        public TELTATRA()
        {
            InitializeComponent();
        }
    }
}
