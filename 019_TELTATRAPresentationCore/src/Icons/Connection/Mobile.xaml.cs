using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Connection
{
    /// <summary>
    /// Interaction logic for Mobile.xaml
    /// </summary>
    public partial class Mobile : UserControl
    {
        public Mobile()
        {
            InitializeComponent();
        }
    }
}
