using TELTATRA.OperatorWorkspace.Properties;

namespace TELTATRA.OperatorWorkspace.Helpers
{
    public static class OperatorWorkspaceAppSettings
    {
        public static string NavigationEndpoint
        {
            get { return Settings.Default.NavigationEndpoint; }
            set
            {
                Settings.Default.NavigationEndpoint = value;
                Settings.Default.Save();
            }
        }

        public static int NavigationPort
        {
            get { return Settings.Default.NavigationPort; }
            set
            {
                Settings.Default.NavigationPort = value;
                Settings.Default.Save();
            }
        }

        public static bool IsDarkTheme => Settings.Default.IsDarkTheme;

        public static void UpdateDarkTheme(bool isDarkTheme)
        {
            Settings.Default.IsDarkTheme = isDarkTheme;
            Settings.Default.Save();
        }

        public static string GetLanguage()
        {
            return Settings.Default.Language;
        }

        public static void SaveLanguage(string cultureCode)
        {
            Settings.Default.Language = cultureCode;
            Settings.Default.Save();
        }
    }
}
