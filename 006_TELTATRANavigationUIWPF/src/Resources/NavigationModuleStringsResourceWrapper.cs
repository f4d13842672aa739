/*
 * Subclasses NavigationStringResources without adding members.
 */
using TELTATRA.Navigation.Strings.Resources;

namespace TELTATRA.Navigation.UI.WPF.Resources
{
   public class NavigationModuleStringsResourceWrapper : NavigationStringResources
   {
      
   }
}
