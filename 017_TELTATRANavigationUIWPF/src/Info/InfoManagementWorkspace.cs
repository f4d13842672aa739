/*
 * Editor workspace for the info settings page, registered under /System/Info. It uses one form for
 * both editing and viewing and has no collection, delete or copy actions. The constructor wires
 * the form and starts LoadViewModel without awaiting it. LoadViewModel refreshes a new InfoEditVM
 * and hands it to the base through the model changing and changed notifications. Save and cancel
 * both end by reloading, and save also asks for a restart after a language change.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Csla.Xaml;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Business;
using TELTATRA.Navigation.Business.Info;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.PresentationCore.Workspaces;

namespace TELTATRA.Navigation.UI.WPF.Info
{
    [EditorWorkspaceExport(WorkspaceInfoType = typeof(InfoWorkspaceInfo), Path = @"/System/Info", PathRank = 1000)]
    public class InfoManagementWorkspace : ManagementWorkspace<LicenseView>
    {
        public override string Module => ModuleInfo.ModuleType;

        public InfoManagementWorkspace() : base(LicenseInfo.Singleton)
        {
            HasCollectionEditor = false;
            HasDeleteButton = false;
            HasCopyButton = false;

            var editForm = new InfoEditForm();
            // Forwards the form's navigation requests to the workspace's own event.
            editForm.NavigationRequested += (o, e) => OnNavigationRequested(e);

            EditorForm = new EditorForm(true)
            {
                EditForm = editForm,
                ViewForm = editForm
            };

            LoadViewModel();
        }

        private async Task LoadViewModel()
        {
            var infoVM = InfoEditVM.CreateNew();

            // The changing notice comes before the refresh and the changed notice only on success;
            // on failure an error dialog is shown instead.
            CollectionEditorModelChanging(null, EventArgs.Empty);

            var vmResult = await infoVM.RefreshVM();

            if (vmResult.Succeeded)
            {
                CollectionEditorModelChanged(null, new ModelEventArgs(infoVM));
            }
            else
            {
                DialogHelper.DisplayDialog(
                    NavigationStringResources.Label_Error,
                    string.Format(NavigationStringResources.Message_ErrorLoadingInfoInformation, vmResult.Error),
                    DialogStyle.Error);
            }
        }

        protected override async Task SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null) return;
            BusyIndicator.IsBusy = true;

            var result = await ViewModel.SaveModelAsync(true);

            if (result.Succeeded)
            {
                // LanguageChanged is read before LoadViewModel because RefreshVM clears it.
                if (ViewModel is InfoEditVM vm && vm.LanguageChanged)
                {
                    DialogHelper.DisplayDialog(
                        StringResources.Label_Success,
                        NavigationStringResources.Message_PleaseRestartForLanguage,
                        DialogStyle.Ok);
                }

                await LoadViewModel();
            }

            // Reached whether or not the save succeeded, so the busy indicator also clears after a
            // failed save.
            BusyIndicator.IsBusy = false;
        }

        protected override void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // With no changes, cancel does nothing; otherwise the user must confirm before the
            // reload discards the edits.
            if (ViewModel.HasChanges)
            {
                DialogHelper.PromptUser(StringResources.Message_ConfirmCancel, async (o, eventArgs) =>
                {
                    if (eventArgs.DialogResult != true) return;

                    BusyIndicator.IsBusy = true;

                    await LoadViewModel();

                    BusyIndicator.IsBusy = false;
                });
            }
        }
    }
}
