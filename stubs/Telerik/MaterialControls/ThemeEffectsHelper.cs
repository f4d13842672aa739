// Stand-in for Telerik UI for WPF (not served here): the theme effects switch, held and not drawn.
namespace Telerik.Windows.Controls.MaterialControls
{
    public static class ThemeEffectsHelper
    {
        public static bool IsAcrylicEnabled { get; set; } = true;
    }
}
