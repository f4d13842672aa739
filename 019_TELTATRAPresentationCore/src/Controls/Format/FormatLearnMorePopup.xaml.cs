using System.Windows.Controls;

namespace TELTATRA.PresentationCore.Controls.Format
{
    /// <summary>
    /// Help on simple formats, opened from the pick list's learn-more button.
    /// </summary>
    public partial class FormatLearnMorePopup : UserControl
    {
        public FormatLearnMorePopup()
        {
            InitializeComponent();
        }
    }
}
