/*
 * Registers the Info screen under /System/Info and hosts one InfoEditForm for both edit and view,
 * with the collection editor, delete and copy turned off. LoadViewModel creates a fresh
 * InfoEditVM, announces the model change and refreshes it. It then either hands the view model to
 * the workspace or shows an error dialog. Save reloads after success and asks for a restart when
 * the language changed; cancel reloads only after the user confirms.
 */
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.PresentationCore.Workspaces;
using System;
using System.Threading.Tasks;
using System.Windows;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.Navigation.Business;
using TELTATRA.Navigation.Business.Licensing;
using Telerik.Windows.Controls;


namespace TELTATRA.Navigation.UI.WPF.Info
{
    /// <summary>
    /// Title and icon for the menu entry come from InfoWorkspaceInfo; PathRank orders the entry
    /// among other workspaces.
    /// </summary>
    [EditorWorkspaceExport(Path = "/System/Info", PathRank = 1000, WorkspaceInfoType = typeof(InfoWorkspaceInfo))]
    public class InfoManagementWorkspace : ManagementWorkspace<LicenseView>
    {
        public override string Module => Business.ModuleInfo.ModuleType;

        public InfoManagementWorkspace() : base(LicenseInfo.Singleton)
        {
            HasCollectionEditor = false;
            HasDeleteButton = false;
            HasCopyButton = false;

            var editForm = new InfoEditForm();
            // Navigation requests raised by the form are passed on through the workspace's own
            // navigation event.
            editForm.NavigationRequested += (o, e) => { OnNavigationRequested(e); };

            EditorForm = new EditorForm(true)
            {
                EditForm = editForm,
                ViewForm = editForm,
            };
           

            // The constructor cannot await, so loading continues after construction returns and
            // ViewModel stays unset until the refresh completes.
            LoadViewModel();
        }

        private async Task LoadViewModel()
        {
            var vm = InfoEditVM.CreateNew();

            // The changing notification is raised before the refresh, but the changed notification
            // is raised only when the refresh succeeds.
            this.CollectionEditorModelChanging(null, EventArgs.Empty);

            var refreshResult = await vm.RefreshVM();
            if (refreshResult.Succeeded)
            {
                this.CollectionEditorModelChanged(null, new ModelEventArgs(vm));
            }
            else
            {
              // The refresh result's error text is inserted into the localized message.
              DialogHelper.DisplayDialog(NavigationStringResources.Label_Error, string.Format(NavigationStringResources.Message_ErrorLoadingInfoInformation, refreshResult.Error), DialogStyle.Error, null);
              
            }
        }

        protected override async Task SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null) return;
            BusyIndicator.IsBusy = true;
            if ((await ViewModel.SaveModelAsync(true)).Succeeded)
            {
                // The flag is read before LoadViewModel, because the reload replaces this view
                // model with a new one whose flag is false.
                if ((this.ViewModel as InfoEditVM)?.LanguageChanged == true)
                {
                    DialogHelper.DisplayDialog(TELTATRA.StringResourceCore.Resources.StringResources.Label_Success, NavigationStringResources.Message_PleaseRestartForLanguage, DialogStyle.OkOnly);
                }
                await LoadViewModel();
            }
            // The busy indicator is cleared after both successful and failed saves.
            BusyIndicator.IsBusy = false;
        }

        protected override void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Without pending changes, cancel does nothing. With changes, the reload happens only
            // when the dialog result is true.
            if (ViewModel.HasChanges)
            {
                DialogHelper.PromptUser(TELTATRA.StringResourceCore.Resources.StringResources.Message_ConfirmCancel, async (o, eventArgs) =>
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
