/*
 * Supplies the formats workspace's title and icon from resources; FormatManagementWorkspace's
 * export attribute names this type as its WorkspaceInfoType.
 */
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.StringResourceCore.Resources;

using NavigationStringResources = TELTATRA.Navigation.Strings.Resources.NavigationStringResources;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
  public class FormatsWorkspaceInfo : IWorkspaceInfo
  {
    public string Title => NavigationStringResources.NavLink_Contact_Formats_ShortTitle;

    public object Icon => IconResources.Formats;
  }
}
