namespace TELTATRA.Navigation.Strings.Resources
{
    public partial class NavigationStringResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Source: Customer Care Code for Notifications and NaviLink Earned exceeds maximum allowable code length.
        /// </summary>
        public static string Error_CustomerCareCodeMaximumLength {
            get {
                return ResourceManager.GetString("Error_CustomerCareCodeMaximumLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source: Customer Care Code for Notifications and NaviLink Earned is below minimum allowable code length.
        /// </summary>
        public static string Error_CustomerCareCodeMinimumLength {
            get {
                return ResourceManager.GetString("Error_CustomerCareCodeMinimumLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source: Customer Care Code for Notifications and NaviLink Earned is not valid.
        /// </summary>
        public static string Error_InvalidSupportCode {
            get {
                return ResourceManager.GetString("Error_InvalidSupportCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source: No NaviLink Data is configured for Emailing.
        /// </summary>
        public static string Error_NoNaviLinksReturned {
            get {
                return ResourceManager.GetString("Error_NoNaviLinksReturned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source: No recognizable networks are installed on this machine.  Unable to display navigation links.
        /// </summary>
        public static string Error_NoNetworksInstalled {
            get {
                return ResourceManager.GetString("Error_NoNetworksInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more Navigation Services are not reachable or responsive. 	{0}.
        /// </summary>
        public static string Error_One_Or_More {
            get {
                return ResourceManager.GetString("Error_One_Or_More", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source: Sql Database is unresponsive.
        /// </summary>
        public static string Error_SqlUnresponsive {
            get {
                return ResourceManager.GetString("Error_SqlUnresponsive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to retrieve WebEx assembly (RecordControl.WinGuiFace.dll) from {0}.
        /// </summary>
        public static string Error_WebExFindGui {
            get {
                return ResourceManager.GetString("Error_WebExFindGui", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer care code:.
        /// </summary>
        public static string Label_CustomerCareCode {
            get {
                return ResourceManager.GetString("Label_CustomerCareCode", resourceCulture);
            }
        }
        
    }
}
