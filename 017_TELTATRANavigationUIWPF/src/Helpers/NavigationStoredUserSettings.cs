/*
 * Upgrades the stored navigation settings once and exposes them through a lazily created
 * Configuration object. The Updgraded flag is set before Upgrade and Save, so the saved settings
 * carry it and later loads skip the step; any exception is logged rather than thrown.
 */
using System;
using System.Configuration;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.Navigation.UI.WPF.Helpers
{
    public class NavigationStoredUserSettings : StoredUserSettings<NavigationStoredUserSettings, NavigationUserSettings>
    {

        public override void CheckForUpgrade(object sender, SettingsLoadedEventArgs e)
        {
            try
            {
                if (Default is NavigationStoredUserSettings && !Default.Updgraded)
                {
                    Default.Updgraded = true;
                    Default.Upgrade();
                    Default.Save();
                }

            }
            catch (Exception ex)
            {
                Logger.Log(LogType.Error, ex.GetType().Module.Assembly.FullName, Logger.Error_ApplicationSettings, $"Problem upgrading User Settings \n{ex}");
            }

        }

        /// <summary>
        /// Creates and stores a NavigationUserSettings the first time UserSettings is null, so
        /// later reads return that same instance.
        /// </summary>
        public static NavigationUserSettings Configuration => Default.UserSettings ?? (Default.UserSettings = new NavigationUserSettings());
    }
}
