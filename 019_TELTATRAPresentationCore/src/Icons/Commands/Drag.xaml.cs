using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Commands
{
    /// <summary>
    /// Interaction logic for Drag.xaml
    /// </summary>
    public partial class Drag : UserControl
    {
        public Drag()
        {
            InitializeComponent();
        }
    }
}
