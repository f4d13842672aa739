/*
 * Defines the per-user settings kept for the navigation UI: window position, size, maximized state
 * and dark mode. Each setting raises change notification through SetProperty.
 * NavigationStoredUserSettings ties these to the base stored-settings type. When settings load and
 * the Updgraded flag is not set, it runs Upgrade and Save once. Configuration creates an empty
 * NavigationUserSettings on first access, so callers get an object instead of null.
 */
using System;
using System.Configuration;
using TELTATRA.BusinessCore;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Helpers;

namespace TELTATRA.Navigation.UI.WPF.Helpers
{
    public class NavigationStoredUserSettings : StoredUserSettings<NavigationStoredUserSettings, NavigationUserSettings>
    {
        public override void CheckForUpgrade(object sender, SettingsLoadedEventArgs e)
        {
            try
            {
                if (Default == null || !Default.Updgraded)
                {
                    // The flag is set before Upgrade and Save, so the saved settings record that
                    // the upgrade ran and later loads skip this block.
                    Default.Updgraded = true;
                    Default.Upgrade();
                    Default.Save();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged at Debug level and swallowed, so settings loading
                // continues with whatever state Default has.
                Logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE, $"Problem upgrading User Settings \n{ex}");
            }
        }
        /// <summary>
        /// The new instance is stored back into Default.UserSettings, so every later read returns
        /// that same object rather than a fresh one.
        /// </summary>
        public static NavigationUserSettings Configuration => Default.UserSettings ?? (Default.UserSettings = new NavigationUserSettings());
    }

    public class NavigationUserSettings : UserSettingsBase
    {
        private bool _isDarkMode;
        public bool IsDarkMode
        {
            get => _isDarkMode;
            set => SetProperty(ref _isDarkMode, value, nameof(IsDarkMode));
        }
        
        /// <summary>
        /// Window geometry is kept as doubles and stays 0 until something assigns it.
        /// </summary>
        private double _height;
        public double Height
        {
            get => _height;
            set => SetProperty(ref _height, value, nameof(Height));
        }

        private double _width;
        public double Width
        {
            get => _width;
            set => SetProperty(ref _width, value, nameof(Width));
        }

        private double _top;
        public double Top
        {
            get => _top;
            set => SetProperty(ref _top, value, nameof(Top));
        }

        private double _left;
        public double Left
        {
            get => _left;
            set => SetProperty(ref _left, value, nameof(Left));
        }

        private bool _maximized;
        public bool Maximized
        {
            get => _maximized;
            set => SetProperty(ref _maximized, value, nameof(Maximized));
        }
    }
}
