using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons
{
    /// <summary>
    /// Interaction logic for Calendar.xaml
    /// </summary>
    public partial class Calendar : UserControl
    {
        public Calendar()
        {
            InitializeComponent();
        }
    }
}
