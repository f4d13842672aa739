/*
 * Hosts gateway management as an exported editor workspace under the /Gateways path, with a
 * GatewayCollectionEditor for the list and the copy and delete buttons switched off. Whenever the
 * editor's current model changes, the workspace picks the editor form to show. It does this by
 * matching the selected gateway's Type against the ModuleType metadata of the gateway managers
 * held by the selector's collection view model.
 */
namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
    using System.ComponentModel.Composition;
    using System.Linq;

    using TELTATRA.Navigation.Business;
    using TELTATRA.Navigation.Business.Licensing;
    using TELTATRA.Navigation.UI.WPF.Resources;
    using TELTATRA.PresentationCore.Attributes;
    using TELTATRA.PresentationCore.Helpers;
    using TELTATRA.PresentationCore.Interfaces;
    using TELTATRA.PresentationCore.Resources;
    using TELTATRA.PresentationCore.Workspaces;

    [EditorWorkspaceExport(
        Path = "/Gateways",
        PathRank = 5000,
        WorkspaceInfoType = typeof(GatewayWorkspaceInfo))]
    public class GatewayManagementWorkspace : ManagementWorkspace<LicenseView>
    {
        private readonly GatewayCollectionEditor _editor;

        public override string Module => ModuleInfo.ModuleType;

        public GatewayManagementWorkspace()
            : base(LicenseInfo.Singleton)
        {
            this._editor = new GatewayCollectionEditor();
            this.CollectionEditor = this._editor;
            this.HasCopyButton = false;
            this.HasDeleteButton = false;
        }

        protected override void CollectionEditorModelChanged(object sender, ModelEventArgs e)
        {
            // The form is chosen before the base handler runs, so EditorForm already reflects the
            // new model by then.
            this.SetEditorForm(e.ViewModel);

            base.CollectionEditorModelChanged(sender, e);
        }

        private void SetEditorForm(IWin911ViewModel objectViewModel)
        {
            // Cleared first so that each early return below leaves no form from the previously
            // selected record on screen.
            this.EditorForm = null;

            if (objectViewModel == null)
            {
                // this probably means someone deleted the last record in the collection and we are in processing that notification
                return;
            }

            var gatewayViewModel = objectViewModel as IGatewayEditViewModel;

            // Reached when the model is not a gateway edit view model; the dialog names its
            // runtime type.
            if (gatewayViewModel == null)
            {
                DialogHelper.DisplayDialog(
                        StringResources.Error_LoadingRecord,
                        string.Format(NavigationStringResources.Message_UnableToFindAModuleToDisplayObject, objectViewModel.GetType()));

                return;
            }

            // Takes the first manager whose metadata ModuleType equals the gateway's Type; if
            // several match, the first in the collection wins. Example: a gateway of Type X
            // selects the manager with ModuleType X, and that manager's EditorForm is shown.
            var moduleData =
                this._editor.CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault(
                    m => m.Metadata.ModuleType == gatewayViewModel.Type);

            if (moduleData == null)
            {
                DialogHelper.DisplayDialog(
                    StringResources.Error_LoadingRecord,
                    string.Format(NavigationStringResources.Message_UnableToFindModuleToDisplayObject, gatewayViewModel.Type));

                return;
            }

            this.EditorForm = moduleData.Value.EditorForm;
        }
    }
}
