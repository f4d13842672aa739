using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for InactiveUnacked.xaml
    /// </summary>
    public partial class InactiveUnacked : UserControl
    {
        public InactiveUnacked()
        {
            InitializeComponent();
        }
    }
}
