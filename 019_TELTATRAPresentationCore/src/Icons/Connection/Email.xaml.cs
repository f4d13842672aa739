using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Connection
{
    /// <summary>
    /// Interaction logic for Email.xaml
    /// </summary>
    public partial class Email : UserControl
    {
        public Email()
        {
            InitializeComponent();
        }
    }
}
