/*
 * Exports the gateways workspace under the /Gateways path, with GatewayWorkspaceInfo supplying its
 * title and icon. It hosts a GatewayCollectionEditor and, whenever the editor's model changes,
 * replaces the editor form with the form of the manager whose module type matches the gateway view
 * model. Saving hands off to the current view model, and the copy and delete buttons are hidden.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.Navigation.Business;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Workspaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
  [EditorWorkspaceExport(Path = "/Gateways", WorkspaceInfoType = typeof (GatewayWorkspaceInfo), PathRank = 5000)]
  public class GatewayManagementWorkspace : ManagementWorkspace<LicenseView>
  {
    /// <summary>
    /// The same instance is assigned to CollectionEditor. It is kept here under its concrete type
    /// so that SetEditorForm can reach the selector's gateway managers.
    /// </summary>
    private readonly GatewayCollectionEditor _editor;
    public override string Module
    {
      get
      {
        return ModuleInfo.ModuleType;
      }
    }

    public GatewayManagementWorkspace()
      : base((PresentationCore.Licensing.LicenseInfoBase<LicenseView>)LicenseInfo.Singleton)
    {
      _editor = new GatewayCollectionEditor();
      CollectionEditor = _editor;
      HasCopyButton = false;
      HasDeleteButton = false;
    }

    protected override void CollectionEditorModelChanged(object sender, ModelEventArgs e)
    {
      // The form is replaced before the base handling of the change runs.
      SetEditorForm(e.ViewModel);
      base.CollectionEditorModelChanged(sender, e);
    }

    private void SetEditorForm(IWin911ViewModel objectViewModel)
    {
      // The form is cleared first, so a null model or a failed lookup leaves no form at all rather
      // than the previous gateway's form.
      EditorForm = null;
      if (objectViewModel == null)
        return;
      if (!(objectViewModel is IGatewayEditViewModel gatewayViewModel))
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, String.Format(NavigationStringResources.Message_UnableToFindAModuleToDisplayObject, objectViewModel.GetType()), DialogStyle.Error);
      }
      else
      {
        // The manager is matched by exact string equality between its module type and the view
        // model's type, the same rule GetManager uses in the editor.
        Lazy<IGatewayManagement, GatewayManagementExportAttribute> gatewayManagement = _editor.CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault(m => m.Metadata.ModuleType == ((IModuleType)gatewayViewModel).Type);
        if (gatewayManagement == null)
          DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, String.Format(NavigationStringResources.Message_UnableToFindModuleToDisplayObject, ((IModuleType)gatewayViewModel).Type), DialogStyle.Error);
        else
          EditorForm = gatewayManagement.Value.EditorForm;
      }
    }

    protected override async Task SaveButton_Click(object sender, RoutedEventArgs e)
    {
      // Saving with no view model is ignored. Otherwise the busy indicator is shown for the length
      // of the asynchronous save.
      if (ViewModel == null) return;
      BusyIndicator.IsBusy = true;
      await ViewModel.SaveModelAsync(true);
      BusyIndicator.IsBusy = false;
    }
  }
}
