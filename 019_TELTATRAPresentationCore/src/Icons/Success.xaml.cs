using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for Success.xaml
    /// </summary>
    public partial class Success : UserControl
    {
        public Success()
        {
            InitializeComponent();
        }
    }
}
