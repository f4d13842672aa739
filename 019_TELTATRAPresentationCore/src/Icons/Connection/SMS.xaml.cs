using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Connection
{
    /// <summary>
    /// Interaction logic for SMS.xaml
    /// </summary>
    public partial class SMS : UserControl
    {
        public SMS()
        {
            InitializeComponent();
        }
    }
}
