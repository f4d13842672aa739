/*
 * Horizontal layout that holds the ContentDisplay label filled in by LocalHelpLabel.SetText.
 */
using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls
{
    /// <summary>
    /// Provides a unified help label template.
    /// </summary>
    public partial class LocalHelpLabelTemplate : UserControl
    {
        /// <inheritdoc />
        public LocalHelpLabelTemplate()
        {
            InitializeComponent();
        }
    }
}
