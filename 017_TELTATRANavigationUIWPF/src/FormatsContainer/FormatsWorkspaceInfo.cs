/*
 * Supplies the title and icon that identify the formats workspace, which FormatManagementWorkspace
 * names as its WorkspaceInfoType.
 */
using TELTATRA.Navigation.Business.Resources;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    public class FormatsWorkspaceInfo : IWorkspaceInfo
    {
        public string Title => NavigationStringResources.NavLink_Contact_Formats_ShortTitle;
        public object Icon => IconResources.Formats;
    }
}
