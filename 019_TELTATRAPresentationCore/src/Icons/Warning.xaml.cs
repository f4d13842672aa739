using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for Warning.xaml
    /// </summary>
    public partial class Warning : UserControl
    {
        public Warning()
        {
            InitializeComponent();
        }
    }
}
