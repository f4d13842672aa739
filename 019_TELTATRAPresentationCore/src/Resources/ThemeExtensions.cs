/*
 * Extension method that wraps a WPF Color in a new SolidColorBrush wherever a brush-typed value is
 * needed.
 */
using System.Windows.Media;


namespace TELTATRA.PresentationCore.Resources
{
    public static class ThemeExtensions
    {
        public static SolidColorBrush ToSolidColorBrush(this Color color)
        {
            return new SolidColorBrush(color);
        }
    }
}
