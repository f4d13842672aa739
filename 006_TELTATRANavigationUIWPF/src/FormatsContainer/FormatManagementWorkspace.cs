/*
 * Hosts the format editors inside a licensed management workspace with the copy and delete buttons
 * hidden. When the collection editor's model changes, the workspace looks up the format manager
 * whose metadata ModuleType equals the edit view model's Type. That manager's EditorForm becomes
 * the workspace's editor form. Cancel refreshes the current form's XSLT, and navigation back
 * forwards OnNavigatedTo to the form.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.Navigation.Business;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces.Formats;
using TELTATRA.PresentationCore.Workspaces;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
  [EditorWorkspaceExport(Path = "/Contact/Formats", PathRank = 3000, WorkspaceInfoType = typeof(FormatsWorkspaceInfo))]
  public class FormatManagementWorkspace : ManagementWorkspace<LicenseView>

  {
    private IFormatManagement _currentFormatManagement;

    public IFormatManagement CurrentFormatManagement
    {
      get { return _currentFormatManagement; }
      set
      {
        // Keeps EditorForm in step with the current management; assigning null also clears
        // EditorForm.
        _currentFormatManagement = value;
        EditorForm = _currentFormatManagement?.EditorForm;
      }
    }

    private readonly FormatCollectionEditor _editor;

    public override string Module => ModuleInfo.ModuleType;

    public FormatManagementWorkspace() : base(LicenseInfo.Singleton)
    {
      _editor = new FormatCollectionEditor();
      CollectionEditor = _editor;
      CancelButton.Click += HandleCancelButtonClick;

      HasCopyButton = false;
      HasDeleteButton = false;
    }

    private void HandleCancelButtonClick(object sender, RoutedEventArgs e)
    {
      // The null check guards only CurrentFormatManagement, not FormatEditForm.
      CurrentFormatManagement?.FormatEditForm.RefreshXslt();
    }

    protected override void CollectionEditorModelChanged(object sender, ModelEventArgs e)
    {
      // Runs before the base handler, so by then EditorForm already reflects the new model.
      SetCurrentFormatManagement(e.ViewModel);
      base.CollectionEditorModelChanged(sender, e);
    }

    private void SetCurrentFormatManagement(IWin911ViewModel objectViewModel)
    {
      // Reset first, so every early return below leaves no form from the previously selected
      // record.
      CurrentFormatManagement = null;
      if (objectViewModel == null)
      {
        return;
      }

      // A model that is not a format edit view model gets an error dialog naming its runtime type.
      if (objectViewModel is not IFormatEditViewModel formatEditViewModel)
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord,
          string.Format(NavigationStringResources.Message_UnableToFindAModuleToDisplayObject,
            objectViewModel.GetType()), DialogStyle.Ok);
        return;
      }

      // If several managers share a ModuleType, the first one in FormatManagers wins.
      var formatManagement = _editor.CollectionSelector.CollectionViewModel.FormatManagers.FirstOrDefault(m =>
        m.Metadata.ModuleType == formatEditViewModel.Type);

      if (formatManagement == null)
      {
        DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord,
          string.Format(NavigationStringResources.Message_UnableToFindModuleToDisplayObject,
            formatEditViewModel.Type), DialogStyle.Ok);
        return;
      }

      CurrentFormatManagement = formatManagement.Value;
    }

    public override void OnNavigatedTo()
    {
      base.OnNavigatedTo();

      CurrentFormatManagement?.FormatEditForm.OnNavigatedTo();
    }
  }
}
