using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for Tick.xaml
    /// </summary>
    public partial class Tick : UserControl
    {
        public Tick()
        {
            InitializeComponent();
        }
    }
}
