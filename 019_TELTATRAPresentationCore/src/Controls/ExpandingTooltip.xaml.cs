/*
 * Tooltip content whose public text blocks show a short description bound to TooltipText, plus a
 * name and a long description.
 */
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls
{
    /// <summary>
    /// Interaction logic for ExpandingTooltip.xaml
    /// </summary>
    public partial class ExpandingTooltip : UserControl
    {
        /// <summary>
        /// Creates an ExpandingTooltip instance.
        /// </summary>
        public ExpandingTooltip()
        {
            InitializeComponent();
        }
    }
}
