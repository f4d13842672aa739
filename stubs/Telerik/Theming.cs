// Stand-in for Telerik UI for WPF (not served here): theme palette, glyph font registry and localization manager.
// The palette and fonts are held for whoever reads them; no theme is drawn from them.
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class Windows11Palette
    {
        public enum ColorVariation
        {
            Light,
            Dark
        }

        public static Windows11Palette Palette { get; } = new Windows11Palette();

        private static ColorVariation _variation;

        /// <summary>
        /// LoadPreset here only stores the variation and leaves every color of Palette unchanged,
        /// unlike Telerik, where loading a preset fills the palette with that variation's colors.
        /// </summary>
        public static void LoadPreset(ColorVariation variation)
        {
            _variation = variation;
        }

        public Color AccentColor { get; set; }

        public Color AccentMouseOverColor { get; set; }

        public Color AccentPressedColor { get; set; }

        public Color FocusColor { get; set; }

        public Color PrimaryForegroundColor { get; set; }

        public Color SecondaryForegroundColor { get; set; }

        public Color PrimaryBorderColor { get; set; }

        public Color ReadOnlyBorderColor { get; set; }

        public Color PrimaryBackgroundColor { get; set; }

        public Color SecondaryBackgroundColor { get; set; }

        public Color AlternativeColor { get; set; }

        public Color ValidationColor { get; set; }
    }

    public class RadGlyph : Control
    {
        private static readonly List<string> RegisteredFonts = new List<string>();

        public static void RegisterFont(string fontFamily)
        {
            if (!RegisteredFonts.Contains(fontFamily))
            {
                RegisteredFonts.Add(fontFamily);
            }
        }
    }

    public class LocalizationManager
    {
        public static LocalizationManager Manager { get; set; } = new LocalizationManager();

        public static CultureInfo DefaultCulture { get; set; }

        public static bool UseDynamicLocalization { get; set; }

        public ResourceManager ResourceManager { get; set; }

        public CultureInfo Culture { get; set; }
    }
}
