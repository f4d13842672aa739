/*
 * Supplies the localized title and icon that the Info workspace export refers to.
 */
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;


namespace TELTATRA.Navigation.UI.WPF.Info
{
    public class InfoWorkspaceInfo : IWorkspaceInfo
    {
        public string Title => NavigationStringResources.Label_Info;
        public object Icon => IconResources.Info;
    }
}
