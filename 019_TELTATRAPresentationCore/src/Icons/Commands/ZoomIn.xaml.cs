/*
 * User control whose constructor only loads the layout defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Icons.Commands
{
    public partial class ZoomIn : UserControl
    {
        public ZoomIn()
        {
            InitializeComponent();
        }

    }
}
