using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for ActiveUnacked.xaml
    /// </summary>
    public partial class ActiveUnacked : UserControl
    {
        public ActiveUnacked()
        {
            InitializeComponent();
        }
    }
}
