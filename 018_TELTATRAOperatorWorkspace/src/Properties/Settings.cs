using System.Configuration;

namespace TELTATRA.OperatorWorkspace.Properties
{
    /// <summary>
    /// Per-user settings of the Operator Workspace (user.config).
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("localhost")]
        public string NavigationEndpoint
        {
            get { return (string)this[nameof(NavigationEndpoint)]; }
            set { this[nameof(NavigationEndpoint)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("4020")]
        public int NavigationPort
        {
            get { return (int)this[nameof(NavigationPort)]; }
            set { this[nameof(NavigationPort)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsDarkTheme
        {
            get { return (bool)this[nameof(IsDarkTheme)]; }
            set { this[nameof(IsDarkTheme)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("en-US")]
        public string Language
        {
            get { return (string)this[nameof(Language)]; }
            set { this[nameof(Language)] = value; }
        }
    }
}
