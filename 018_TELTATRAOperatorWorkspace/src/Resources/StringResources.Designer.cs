using System.Globalization;
using System.Resources;

namespace TELTATRA.OperatorWorkspace.Resources
{
    /// <summary>
    /// Strongly-typed access to StringResources.resx.
    /// </summary>
    public class StringResources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("TELTATRA.OperatorWorkspace.Resources.StringResources", typeof(StringResources).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string Error_FetchingRoles => ResourceManager.GetString("Error_FetchingRoles", Culture);

        public static string Error_FetchingConnections => ResourceManager.GetString("Error_FetchingConnections", Culture);

        public static string Error_SavingConnection => ResourceManager.GetString("Error_SavingConnection", Culture);

        public static string Error_NameMustBeUnique => ResourceManager.GetString("Error_NameMustBeUnique", Culture);

        public static string Error_TacticConnectionsRequired => ResourceManager.GetString("Error_TacticConnectionsRequired", Culture);

        public static string Label_SelectRoles => ResourceManager.GetString("Label_SelectRoles", Culture);

        public static string Message_HelpFileNotFound => ResourceManager.GetString("Message_HelpFileNotFound", Culture);
    }
}
