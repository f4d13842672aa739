using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for Cross.xaml
    /// </summary>
    public partial class Cross : UserControl
    {
        public Cross()
        {
            InitializeComponent();
        }
    }
}
