/*
 * Gives typed lookups over an IConfiguration and falls back to a default when a read fails. When
 * no configuration is supplied, one is built from JSON files in the folder of the executing
 * assembly. The name of the main settings file comes from a process-wide value that any caller can
 * set through AppSettingsFileName; when it is unset, the name is the app domain's friendly name
 * plus ".exe.json". TryGetValue hides read errors behind the default value, while GetValue reports
 * them inside a GenericResult.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Helpers
{
    public class AppSettings : IAppSettings, IBaseSettings
    {
        public const string IsSecureKey = "WCFSecure";
        public const string SecurityTurnOnValue = "TRUE";
        public const string IsSecureDefaultValue = "TRUE";

        public const string NavigationModuleType = "Navigation";

        public const string AppSettingsDebugFileName = "appsettings.debug.json";
        public const string IsAppServerKey = "IsAppServer";
        public const string NavigationMachineNameKey = "NavigationMachineName";
        public const string ModuleMachineNameKey = "ModuleMachineName";
        public const string LicenseSourceKey = "LicenseSource";
        public const string NavigationPortKey = "NavigationPort";
        public const string MinPortValueKey = "MinPort";
        public const string MaxPortValueKey = "MaxPort";
        public const string LogSourceKey = "LogSource";
        public const string LogNameKey = "LogName";
        public const string SystemNameKey = "System";
        public const string PeerGroupNameKey = "PeerGroup";
        public const string Http2InitialConnectionWindowSizeKey = "Http2InitialConnectionWindowSize";
        public const string Http2InitialStreamWindowSize = "Http2InitialStreamWindowSize";
        public const string MaxReceiveMessageSizeKey = "MaxReceiveMessageSize";
        public const string MaxSendMessageSizeKey = "MaxSendMessageSize";
        /// <summary>
        /// 104857600 bytes is 100 × 1024 × 1024, which is 100 MiB.
        /// </summary>
        public const int DefaultMessageByteSize = 104857600;
        /// <summary>
        /// Static, so a name set through AppSettingsFileName applies to every instance that later
        /// loads its own configuration.
        /// </summary>
        private static readonly Concurrent<string> _globalSettingsFileName = new Concurrent<string>(null);

        protected readonly ILogger Logger;

        public static string AppSettingsFileName
        {
            get => GetAppSettingsFileName();
            // Stores the value unconditionally; a null or blank value brings back the derived
            // default name on the next read.
            set => _globalSettingsFileName.TryUpdate(_ => value);
        }

        public IConfiguration Configuration { get; }
        public bool IsSecure => true;

        public AppSettings(IConfiguration configuration, ILogger logger)
        {
            Logger = logger ?? new RuntimeLogger();

            // Files are read only when no configuration is passed in; a supplied configuration is
            // used as it is.
            Configuration = configuration ?? LoadAppSettings(null);
        }

        public T TryGetValue<T>(string key, T defaultValue)
        {
            try
            {
                // A value that cannot be converted to T is logged and returned as defaultValue,
                // which is the same result as an absent key.
                return Configuration.GetValue(key, defaultValue);
            }
            catch (Exception exception)
            {
                Logger.LogException(exception, 0, "Error getting AppSettings value for key '" + key + "'");
                return defaultValue;
            }
        }

        public GenericResult<T> GetValue<T>(string key, T defaultValue)
        {
            try
            {
                return new GenericResult<T>(Configuration.GetValue(key, defaultValue));
            }
            catch (Exception exception)
            {
                Logger.LogException(exception, 0, "Error getting AppSettings value for key '" + key + "'");
                // Unlike TryGetValue, the exception travels back inside the result instead of a
                // fallback value.
                return new GenericResult<T>(exception);
            }
        }

        private IConfiguration LoadAppSettings(string settingsFileName)
        {
            var settings = string.IsNullOrWhiteSpace(settingsFileName) ? AppSettingsFileName : settingsFileName;
            var path = GetSettingsDirectory();
            
            EventLogWriter.Singleton.WriteInformationToLog($"Loading {settings} from {path}");

            // Sources added later override earlier ones for the same key. The order of precedence
            // is appsettings.json, then the chosen settings file, then each *.exe.json in the
            // folder, then appsettings.debug.json, which is added last and wins. Every file is
            // optional, so missing files give an empty configuration rather than an error.
            var builder = new ConfigurationBuilder()
                .SetBasePath(path)
                .AddJsonFile("appsettings.json", optional: true, reloadOnChange: true)
                .AddJsonFile(settings, optional: true, reloadOnChange: true);

            // Only the top directory is searched, and the chosen settings file may be matched
            // again here.
            var applicationConfigurationFiles = Directory.GetFiles(path, "*.exe.json", SearchOption.TopDirectoryOnly);

            foreach (var file in applicationConfigurationFiles)
            {
                builder.AddJsonFile(Path.GetFileName(file), optional: true);
            }

            builder.AddJsonFile(AppSettingsDebugFileName, optional: true);
            return builder.Build();
        }

        private string GetSettingsDirectory()
        {
            var assemblyLocation = Assembly.GetExecutingAssembly().Location;
            // The location is cut at its last backslash, so a Windows-style path is expected; the
            // result is the folder with no trailing separator.
            var lastIndex = assemblyLocation.LastIndexOf('\\');
            return assemblyLocation.Substring(0, lastIndex);
        }

        private static string GetAppSettingsFileName()
        {
            var fileName = _globalSettingsFileName.Value;

            // Example: a friendly name of Host gives "Host.exe.json".
            return string.IsNullOrWhiteSpace(fileName) ? AppDomain.CurrentDomain.FriendlyName + ".exe.json"  : fileName;
        }
    }
}
