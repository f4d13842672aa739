using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// The logical system and peer group of this module, from the application settings
    /// </summary>
    public static class ModuleInfoHelper
    {
        private static IAppSettings Settings =>
            ModuleSettings.ServiceProvider?.GetService(typeof(IAppSettings)) as IAppSettings ?? new AppSettings(null, null);

        public static string GetLogicalSystemName()
        {
            return Settings.TryGetValue(AppSettings.SystemNameKey, string.Empty);
        }

        public static string GetPeerGroupName(string moduleType)
        {
            return Settings.TryGetValue(AppSettings.PeerGroupNameKey, moduleType);
        }
    }
}
