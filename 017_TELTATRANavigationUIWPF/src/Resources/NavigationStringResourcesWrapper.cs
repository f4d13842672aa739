using TELTATRA.Navigation.Strings.Resources;

namespace TELTATRA.Navigation.UI.WPF.Resources {
    /// <summary>
    /// Provides unobfusticated access to common string resources.
    /// </summary>
    public class NavigationStringResourcesWrapper : NavigationStringResources {
        public NavigationStringResourcesWrapper() {
            
        }
    }
}
