namespace TELTATRA.Core.WPF.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class CoreStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal CoreStrings() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TELTATRA.Core.WPF.Resources.CoreStrings", typeof(CoreStrings).Assembly);
                }
                return resourceMan;
            }
        }
                public static string Label_Yes {
            get {
                return ResourceManager.GetString("Label_Yes", resourceCulture);
            }
        }

        public static string Label_No {
            get {
                return ResourceManager.GetString("Label_No", resourceCulture);
            }
        }

        public static string Label_Ok {
            get {
                return ResourceManager.GetString("Label_Ok", resourceCulture);
            }
        }

        public static string Label_Cancel {
            get {
                return ResourceManager.GetString("Label_Cancel", resourceCulture);
            }
        }

        public static string Message_WinNineOneOne {
            get {
                return ResourceManager.GetString("Message_WinNineOneOne", resourceCulture);
            }
        }

        public static string Label_DisplayedPassword {
            get {
                return ResourceManager.GetString("Label_DisplayedPassword", resourceCulture);
            }
        }
    }
}
