using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for UnSaved.xaml
    /// </summary>
    public partial class UnSaved : UserControl
    {
        public UnSaved()
        {
            InitializeComponent();
        }
    }
}
