/*
 * Holds the application's theme state in one shared instance. It reads color overrides from app
 * settings into the Telerik Windows11 palette and into its own bindable color properties. It also
 * switches the culture for the current thread, the string resources and Telerik localization, and
 * tracks light or dark mode. InitializeTheme must run first, because color lookups read the
 * settings object it stores. Changing IsDarkTheme loads the matching Telerik preset, reapplies the
 * settings overrides on top of it, and then raises notifications and an event. Static accessors
 * serve styles and brushes from application resources, and grid size limits are derived from the
 * workspace size.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.MaterialControls;
using TELTATRA.BusinessCore.Culture;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;
using Style = System.Windows.Style;


namespace TELTATRA.PresentationCore.Resources
{
    public class Win911ThemeManager : PropertySetter
    {
        /// <summary>
        /// Created when the type is first used; the private constructor stops any other code from
        /// making another instance.
        /// </summary>
        public static Win911ThemeManager Singleton { get; } = new Win911ThemeManager();

        /// <summary>
        /// Stored by InitializeTheme and read by every GetSettingsColor call, so initialization has
        /// to come before any color lookup.
        /// </summary>
        private IAppSettings _settings;

        /// <summary>
        /// Starts false, so the first SetThemeColors pass uses the light branch.
        /// </summary>
        private bool _isDarkTheme;

        public const string IconFontFamily = "Segoe UI Symbol";

        private Color _win911RedColor;
        private Color _win911WarningColor;
        private Color _win911InactiveColor;
        private Color _win911AccentContrastColor;
        private Color _selectorBackgroundColor;
        private Color _win911GrayColor;
        private Color _win911TitleGrayColor;
        private double _workspaceHeight;
        private double _workspaceWidth;
        /// <summary>
        /// Both limits start at 400, the same floor that their setters enforce.
        /// </summary>
        private int _gridViewMaxHeight = 400;
        private int _gridViewMaxWidth = 400;

        private Win911ThemeManager() { }

        public void InitializeTheme(IAppSettings settings, bool setCultureFromRegistry = false, bool isDarkTheme = false)
        {
            _settings = settings;

            // On a first call _isDarkTheme is still false, so this applies the light values; if
            // isDarkTheme is true, the setter below loads the dark preset and applies the colors
            // again.
            SetThemeColors();
            // When setCultureFromRegistry is true, the culture comes from CultureManager;
            // otherwise the thread's current culture is kept and pushed out to the resources and
            // to Telerik.
            SetLocalization(setCultureFromRegistry ? CultureManager.CultureInfo : Thread.CurrentThread.CurrentCulture);
            // Must be set AFTER theme colors since it will set/refresh colors
            IsDarkTheme = isDarkTheme;

            // A major OS version below 10 turns Telerik's acrylic effects off.
            if (Environment.OSVersion.Version.Major < 10) 
            {
                ThemeEffectsHelper.IsAcrylicEnabled = false;
            }
            
            // Registers the icon font with RadGlyph so that glyphs can render in IconFontFamily.
            RadGlyph.RegisterFont(IconFontFamily);

        }

        /// <summary>
        /// Writes settings overrides over whichever preset is loaded. The accent hover, pressed and
        /// focus colors and the four status colors use the same keys and defaults in both modes.
        /// The remaining colors use mode-specific defaults and, in dark mode, keys under the dark
        /// prefix. In dark mode the border colors are left with the preset's values.
        /// </summary>
        private void SetThemeColors()
        {
            // These are specific to TELTATRA not the generic Windows 11 Theme provided 
            Windows11Palette.Palette.AccentMouseOverColor = GetSettingsColor("AccentMouseOverColor", "#1ac6d9");  
            Windows11Palette.Palette.AccentPressedColor = GetSettingsColor("AccentPressedColor", "#4e26e2");
            Windows11Palette.Palette.FocusColor = GetSettingsColor("FocusColor", "#487ffa");

            Win911RedColor = GetSettingsColor("Win911RedColor", "#d1262e");
            // Named colors such as Colors.OrangeRed go straight to the Color overload, so no
            // string parsing is needed.
            Win911WarningColor = GetSettingsColor("Win911WarningColor", Colors.OrangeRed);
            Win911InactiveColor = GetSettingsColor("Win911InactiveColor", Colors.ForestGreen);
            // If this color is not present in settings. "White" will be set 
            Win911AccentContrastColor = GetSettingsColor("Win911AccentContrastColor", Colors.White);


            // When this is reached from the IsDarkTheme setter, the new value is already stored,
            // so this branch matches the preset that was just loaded.
            if (!IsDarkTheme)
            {
                Windows11Palette.Palette.PrimaryForegroundColor = GetSettingsColor("PrimaryForegroundColor", "#0e2c56");
                Windows11Palette.Palette.SecondaryForegroundColor = GetSettingsColor("SecondaryForegroundColor", "#0e2c56");
                Windows11Palette.Palette.PrimaryBorderColor = GetSettingsColor("PrimaryBorderColor", "#e1e1e1");
                Windows11Palette.Palette.ReadOnlyBorderColor = GetSettingsColor("ReadOnlyBorderColor", "#e1e1e1");
                Windows11Palette.Palette.AccentColor = GetSettingsColor("AccentColor", "#487ffa");

                Windows11Palette.Palette.PrimaryBackgroundColor = GetSettingsColor("PrimaryBackgroundColor", "#FFFFFF");
                Windows11Palette.Palette.SecondaryBackgroundColor = GetSettingsColor("SecondaryBackgroundColor", "#FFCCCCCC");
                Windows11Palette.Palette.AlternativeColor = GetSettingsColor("AlternativeColor", "#e6e6e6");
                SelectorBackgroundColor = GetSettingsColor("SelectorBackgroundColor", "#f3f3f3");
                Win911GrayColor = GetSettingsColor("Win911GrayColor", "#b3b3b3");
                Win911TitleGrayColor = GetSettingsColor("Win911TitleColor", "#4e4e4e");
            }
            else
            {
                // Primary foreground color and Secondary foreground are properly set, no change needed.
                Windows11Palette.Palette.AccentColor = GetSettingsColor("AccentColor", "#487ffa", true);

                // Dark defaults differ from the light ones, and these lookups use keys such as
                // WIN911Theme:Dark:PrimaryBackgroundColor.
                Windows11Palette.Palette.PrimaryBackgroundColor = GetSettingsColor("PrimaryBackgroundColor", "#201F1F", true);
                Windows11Palette.Palette.SecondaryBackgroundColor = GetSettingsColor("SecondaryBackgroundColor", "#2D2C2C", true);
                Windows11Palette.Palette.AlternativeColor = GetSettingsColor("AlternativeColor", "#3B3A3A", true);
                SelectorBackgroundColor = GetSettingsColor("SelectorBackgroundColor", "#2D2C2C", true);
                Win911GrayColor = GetSettingsColor("Win911GrayColor", "#5B5D5C", true);
                Win911TitleGrayColor = GetSettingsColor("Win911TitleColor", "#b1b1b1", true);
            }

        }

        /// <summary>
        /// Convenience overload: ColorConverter parses the default string, which may be #RRGGBB,
        /// #AARRGGBB (as in "#FFCCCCCC") or a named color.
        /// </summary>
        private Color GetSettingsColor(string key, string defaultValue, bool isDark = false)
        {
            return GetSettingsColor(key, (Color)ColorConverter.ConvertFromString(defaultValue), isDark);
        }

        private Color GetSettingsColor(string key, Color defaultValue, bool isDark = false)
        {
            // Example: the key AccentColor becomes WIN911Theme:AccentColor, or
            // WIN911Theme:Dark:AccentColor when isDark is true.
            var settingKey = (isDark ? "WIN911Theme:Dark:" : "WIN911Theme:") + key;

            // A missing key returns the empty fallback, which the next check treats the same way
            // as a blank value.
            var strValue = _settings.TryGetValue(settingKey, string.Empty);

            // Blank and whitespace-only values also fall back to the default.
            if (string.IsNullOrWhiteSpace(strValue))
            {
                return defaultValue;
            }

            // Only a non-blank value is parsed; the trace log records each attempt together with
            // its full key.
            try
            {
                Logger.Log(LogType.Trace, $"Converting color '{strValue}', key '{settingKey}'");
                return (Color)ColorConverter.ConvertFromString(strValue);
            }
            catch (Exception e)
            {
                // A value that cannot be parsed is logged and the default is used, so a bad
                // setting falls back instead of stopping theme setup.
                Logger.LogException(e, 0, "Failed to parse color '" + strValue + "' from settings file with key '" + settingKey);
                return defaultValue;
            }
        }

        /// <summary>
        /// Applies one culture wherever text is formatted or looked up: both thread cultures, the
        /// string resource class, and a new Telerik LocalizationManager. That manager uses the same
        /// resource manager, so Telerik controls show the application's strings.
        /// </summary>
        public void SetLocalization(CultureInfo cultureInfo)
        {
            // Only the calling thread changes; other threads keep their own cultures.
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;

            StringResources.Culture = cultureInfo;

            LocalizationManager.DefaultCulture = cultureInfo;
            LocalizationManager.Manager = new LocalizationManager
            {
                ResourceManager = StringResources.ResourceManager,
                Culture = cultureInfo
            };
        }

        #region Color properties 

        /// <summary>
        /// Goes through the IsDarkTheme setter, so the preset reload, color reapplication and
        /// notifications all happen.
        /// </summary>
        public void ToggleLightDarkMode()
        {
            IsDarkTheme = !IsDarkTheme;
        }
        /// <summary>
        /// Returns the dark mode property 
        /// </summary>
        public bool IsDarkTheme
        {
            get => _isDarkTheme;
            set
            {
                // Assigning the current mode returns early, so the preset is not reloaded and the
                // override colors stay as they are.
                if (value != _isDarkTheme)
                {
                    // The value is stored first because SetThemeColors reads IsDarkTheme to pick
                    // its branch.
                    SetProperty(ref _isDarkTheme, value);

                    if (_isDarkTheme)
                    {
                        // LoadPreset overwrites the palette with Telerik's preset colors, so
                        // SetThemeColors has to run after it to put the settings overrides back.
                        Windows11Palette.LoadPreset(Windows11Palette.ColorVariation.Dark);
                    }
                    else
                    {
                        Windows11Palette.LoadPreset(Windows11Palette.ColorVariation.Light);
                    }
                    SetThemeColors();
                    // DarkOrLightTheme is computed from IsDarkTheme, so its change has to be
                    // announced by hand.
                    OnPropertyChanged("DarkOrLightTheme");
                    OnChangedLightDarkMode();
                }
            }
        }

        public event EventHandler<bool> ChangedLightDarkMode;

        private void OnChangedLightDarkMode()
        {
            // The sender is null and the argument is the new mode, which is true for dark.
            ChangedLightDarkMode?.Invoke(null, IsDarkTheme);
        }


        /// <summary>
        /// This property is useful to inform XAML how to render content. "Dark" or "Light"
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public string DarkOrLightTheme => IsDarkTheme ? "Dark" : "Light";

        /// <summary>
        /// Gets the palette being used for the theme 
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Windows11Palette Palette => Windows11Palette.Palette;

        /// <summary>
        /// These style accessors look up Application.Current.Resources on every read; the as cast
        /// returns null when the key is missing or the entry is not a Style.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style AlertSuccessStyle => Application.Current.Resources["RadAlertStyleSuccess"] as Style;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style AlertErrorStyle => Application.Current.Resources["RadAlertStyleError"] as Style;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style BoldGridViewCellStyle => Application.Current.Resources["BoldGridViewCellStyle"] as Style;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style RadWindowStyle => Application.Current.Resources["RadWindowStyle"] as Style;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style Win911RadWatermarkTextBoxStaticStyle => Application.Current.Resources["Win911RadWatermarkTextBoxStaticStyle"] as Style;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style Win911PathButtonPlayStyle => Application.Current.Resources["Win911PathButtonPlayStyle"] as Style;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style Win911PathButtonStopStyle => Application.Current.Resources["Win911PathButtonStopStyle"] as Style;


        /// <summary>
        /// The brush accessors work the same way: nothing is cached, so each read reflects the
        /// current resource dictionary.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush ValidationColor => Application.Current.Resources["Win911ValidationColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush WarningColor => Application.Current.Resources["Win911WarningColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush MarkerColor => Application.Current.Resources["Win911MarkerColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush Win911AccentColor => Application.Current.Resources["Win911AccentColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush InactiveColor => Application.Current.Resources["Win911InactiveColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Brush BackgroundColor => Application.Current.Resources["Win911PrimaryBackgroundColor"] as Brush;

        /// <summary>
        /// A new brush is created on every read.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush TransparentColor => new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Uses the same resource key as BackgroundColor but casts to SolidColorBrush, so a brush
        /// of another kind gives null here and not in BackgroundColor.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush NormalBannerColor => Application.Current.Resources["Win911PrimaryBackgroundColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush InformationBannerColor =>
            Application.Current.Resources["Win911InformationBannerColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush WarningBannerColor => Application.Current.Resources["Win911WarningBannerColor"] as SolidColorBrush;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush UrgentBannerColor => Application.Current.Resources["Win911UrgentBannerColor"] as SolidColorBrush;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush BannerTextColor => Application.Current.Resources["Win911BannerTextColor"] as SolidColorBrush;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush WarningMessageTextColor =>
            Application.Current.Resources["Win911WarningMessageTextColor"] as SolidColorBrush;
        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static SolidColorBrush UrgentMessageTextColor =>
            Application.Current.Resources["Win911UrgentMessageTextColor"] as SolidColorBrush;

        [SuppressMessage("ReSharper", "UnusedMember.Global")]
        public static Style Win911PromptDialogStyle => Application.Current.Resources["Win911PromptDialogStyle"] as Style;


        /// <summary>
        /// These colors have no slot in the Telerik palette, so they are kept here; SetThemeColors
        /// fills them again from settings on every mode change.
        /// </summary>
        public Color Win911RedColor
        {
            get => _win911RedColor;
            set => SetProperty(ref _win911RedColor, value);
        }

        public Color Win911WarningColor
        {
            get => _win911WarningColor;
            set => SetProperty(ref _win911WarningColor, value);
        }
        public Color Win911InactiveColor
        {
            get => _win911InactiveColor;
            set => SetProperty(ref _win911InactiveColor, value);
        }

        public Color Win911AccentContrastColor
        {
            get => _win911AccentContrastColor;
            set => SetProperty(ref _win911AccentContrastColor, value);
        }


        public Color SelectorBackgroundColor
        {
            get => _selectorBackgroundColor;
            set => SetProperty(ref _selectorBackgroundColor, value);
        }

        public Color Win911GrayColor
        {
            get => _win911GrayColor;
            set => SetProperty(ref _win911GrayColor, value);
        }

        public Color Win911TitleGrayColor
        {
            get => _win911TitleGrayColor;
            set => SetProperty(ref _win911TitleGrayColor, value);
        }
        #endregion

        /// <summary>
        /// When the height actually changes, the raw value is also sent to GridViewMaxHeight, which
        /// applies its own margin and floor.
        /// </summary>
        public double WorkspaceHeight
        {
            get => _workspaceHeight;
            set
            {
                if (SetProperty(ref _workspaceHeight, value))
                {
                    // The cast truncates the fraction, so 700.9 becomes 700.
                    GridViewMaxHeight = (int)value;
                }
            }
        }

        public double WorkspaceWidth
        {
            get => _workspaceWidth;
            set
            {
                if (SetProperty(ref _workspaceWidth, value))
                {
                    GridViewMaxWidth = (int)value;
                }
            }
        }

        /// <summary>
        /// The setter stores an adjusted value, so reading the property back does not return what
        /// was assigned.
        /// </summary>
        public int GridViewMaxHeight
        {
            get => _gridViewMaxHeight;
            set
            {
                // Example: 700 gives 600; 450 gives 350, which is raised to the floor of 400.
                var gridHeight = value - 100;
                if (gridHeight < 400)
                {
                    // This is the minum height from height of the main window.
                    gridHeight = 400;
                }

                SetProperty(ref _gridViewMaxHeight, gridHeight);
            }
        }

        public int GridViewMaxWidth
        {
            get => _gridViewMaxWidth;
            set
            {
                // Example: 1000 gives 934; 300 gives 234, which is raised to 400.
                var gridWidth = value - 66;
                if (gridWidth < 400)
                {
                    // This is the minimum width from width of the main window menu.
                    gridWidth = 400;
                }

                SetProperty(ref _gridViewMaxWidth, gridWidth);
            }
        }
    }
}
