/*
 * User control whose code-behind only loads its XAML-defined layout.
 */
using System.Windows.Controls;


namespace TELTATRA.PresentationCore.Layouts
{
    public partial class TriBackground : UserControl
    {
        public TriBackground()
        {
            InitializeComponent();
        }
    }
}
