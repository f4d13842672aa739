/*
 * Hosts the format editor workspace, where a FormatCollectionEditor supplies the collection. Each
 * time the edited model changes, the workspace works out which format management module handles
 * that record. It matches the view model's Type against each manager's Metadata.ModuleType, and
 * the chosen module's EditorForm becomes the workspace's editor form. Cancel clicks and navigation
 * are passed on to that module's edit form when a module is set, and the copy and delete buttons
 * are turned off.
 */
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces.Formats;
using TELTATRA.PresentationCore.Workspaces;
using TELTATRA.Navigation.Business;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Resources;
using System.Windows;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.PresentationCore.Licensing;
using System.Linq;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    [EditorWorkspaceExport(Path = "/Contact/Formats", PathRank = 3000, WorkspaceInfoType = typeof(FormatsWorkspaceInfo))]
    public class FormatManagementWorkspace : ManagementWorkspace<LicenseView>
    {
        private readonly FormatCollectionEditor _editor;
        private IFormatManagement _currentFormatManagement;

        /// <summary>
        /// Setting this also replaces EditorForm, so assigning null clears the editor form as well.
        /// </summary>
        public IFormatManagement CurrentFormatManagement
        {
            get { return _currentFormatManagement; }
            set
            {
                _currentFormatManagement = value;
                EditorForm = _currentFormatManagement?.EditorForm;
            }
        }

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
            // Does nothing when no module is selected, because the null-conditional stops the
            // whole call chain.
            CurrentFormatManagement?.FormatEditForm.RefreshXslt();
        }

        /// <summary>
        /// The current module is resolved before the base handler runs, so EditorForm already
        /// matches the new record by then.
        /// </summary>
        protected override void CollectionEditorModelChanged(object sender, ModelEventArgs e)
        {
            SetCurrentFormatManagement(e.ViewModel);
            base.CollectionEditorModelChanged(sender, e);
        }

        private void SetCurrentFormatManagement(IWin911ViewModel objectViewModel)
        {
            // Cleared first so that every early return below leaves no module selected and no
            // stale editor form.
            CurrentFormatManagement = null;

            if (objectViewModel == null) return;

            var formatEditViewModel = objectViewModel as IFormatEditViewModel;

            if (formatEditViewModel == null)
            {
                // Reached when the model is not an IFormatEditViewModel; the message is formatted
                // with the model's runtime type.
                DialogHelper.DisplayDialog(
                    StringResources.Error_LoadingRecord,
                    string.Format(NavigationStringResources.Message_UnableToFindAModuleToDisplayObject, objectViewModel.GetType()));
                return;
            }

            // If several managers share the same ModuleType, the first one in FormatManagers is
            // used.
            var module = _editor.CollectionSelector.CollectionViewModel.FormatManagers.FirstOrDefault(m => m.Metadata.ModuleType == formatEditViewModel.Type);

            if (module == null)
            {
                DialogHelper.DisplayDialog(
                    StringResources.Error_LoadingRecord,
                    string.Format(NavigationStringResources.Message_UnableToFindModuleToDisplayObject, formatEditViewModel.Type));
                return;
            }

            CurrentFormatManagement = module.Value;
        }

        public override void OnNavigatedTo()
        {
            base.OnNavigatedTo();

            CurrentFormatManagement?.FormatEditForm.OnNavigatedTo();
        }
    }
}
