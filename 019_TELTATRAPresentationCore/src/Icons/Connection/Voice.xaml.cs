using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Connection
{
    /// <summary>
    /// Interaction logic for Voice.xaml
    /// </summary>
    public partial class Voice : UserControl
    {
        public Voice()
        {
            InitializeComponent();
        }
    }
}
