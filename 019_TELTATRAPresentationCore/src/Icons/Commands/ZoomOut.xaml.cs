/*
 * User control with no behaviour of its own beyond loading its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Commands
{
    public partial class ZoomOut : UserControl
    {
        public ZoomOut()
        {
            InitializeComponent();
        }
    }
}
