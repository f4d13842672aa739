/*
 * Supplies the localized title and the icon for the gateways workspace, which the workspace export
 * attribute names as its info type.
 */
using System.Windows;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
  public class GatewayWorkspaceInfo : IWorkspaceInfo
  {
    public string Title
    {
      get
      {
        return NavigationStringResources.Label_Gateways;
      }
    }

    public object Icon
    {
      get
      {
        return IconResources.Gateways;
      }
    }
  }
}
