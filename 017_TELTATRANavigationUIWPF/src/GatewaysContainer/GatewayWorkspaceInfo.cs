/*
 * Supplies the title and icon for the gateway workspace named in GatewayManagementWorkspace's
 * export attribute, taken from shared string and icon resources.
 */
namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
    using TELTATRA.Navigation.UI.WPF.Resources;
    using TELTATRA.PresentationCore.Interfaces;
    using TELTATRA.PresentationCore.Resources;

    public class GatewayWorkspaceInfo : IWorkspaceInfo
    {
        public string Title => NavigationStringResources.Label_Gateways;

        public object Icon => IconResources.Gateways;
    }
}
