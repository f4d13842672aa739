/*
 * Edits the gateway collection and sends each operation to the gateway manager whose metadata
 * module type matches the gateway's type. To add a gateway, the user picks a type from the
 * collection view model's gateway managers. A type is marked creatable only while its licensed
 * collection limit is not reached. The choice is stored in TypeToAdd before the base add runs.
 * CreateViewModel reads TypeToAdd when no item is selected, so the type must be set before a new
 * gateway's view model is created. Deleting finds the manager from the open view model or the
 * selected item, deletes through its editor and refreshes the selector on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Entities;
using TELTATRA.BusinessCore.Interfaces.License;
using TELTATRA.BusinessCore.Interfaces.Settings;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ED.Entities;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Controls.ModuleTypeSelector;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.PresentationCore.WPF.Controls;
using TELTATRA.PresentationCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer {
    /// <summary>
    /// CollectionEditor for Gateway's.
    /// </summary>
    public class GatewayCollectionEditor : LeftCollectionEditor<IGatewayEditViewModel, IGatewayEdit,
        IGatewayEditCollection, LicenseView> {
        /// <summary>
        /// Gets the collection selector for this editor.
        /// </summary>
        public GatewayCollectionSelector CollectionSelector { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayCollectionEditor"/> class.
        /// </summary>
        public GatewayCollectionEditor() : this(new GatewayCollectionSelector()) => HasCopyButton = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayCollectionEditor"/> class.
        /// </summary>
        /// <param name="selector">The selector being used to select a gateway.</param>
        public GatewayCollectionEditor(GatewayCollectionSelector selector) : base(selector) => CollectionSelector = selector;

        /// <summary>
        /// The type to create when add button is clicked.
        /// </summary>
        public string TypeToAdd { get; set; }

        /// <inheritdoc />
        public override async Task DeleteButtonClick(object sender, RoutedEventArgs args) {
            // Multi-delete is refused with a dialog, and nothing is deleted in this mode.
            if (_isMultiDeleteMode) {
                DialogHelper.DisplayDialog(
                                           StringResources.Error_LoadingRecord,
                                           NavigationStringResources.Message_MultiDeleteIsNotSupportedInThisWorkspace
                                          );
            } else {
                IWin911BusinessObject gatewayView = CollectionSelector.GetSelectedItem();
                // The open view model's type takes precedence. The selected item's type is used
                // only when no view model is open or its type is null.
                string selectedType = ObjectViewModel?.Type ?? (gatewayView as IGatewayView)?.Type;
                // GetManager reports a missing type or a missing manager in a dialog and returns
                // null.
                IGatewayManagement manager = GetManager(selectedType);

                // A null manager has already been reported by GetManager, so this branch does
                // nothing further.
                if (gatewayView != null && manager != null) {
                    // The busy indicator covers both the awaited delete and the refresh that
                    // follows it.
                    DeletionBusyIndicator.IsBusy = true;
                    var result = await manager.Editor.PerformDelete(gatewayView);
                    // The list is reloaded only after a successful delete. On failure the selector
                    // keeps its current items.
                    if (result.Succeeded) {
                        await CollectionSelector.RefreshCollection();
                    }

                    // Cleared whether or not the delete succeeded.
                    DeletionBusyIndicator.IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Called to add a new gateway to the database.
        /// </summary>
        /// <returns>A task.</returns>
        protected override async Task PerformAddNew() {
            // Builds one entry per registered gateway manager. Entries are sorted by raw module
            // type before any label is translated, so the display order follows the untranslated
            // names. CanCreate is computed now from the current collection counts.
            IList<ModuleType> modules = CollectionSelector.CollectionViewModel.GatewayManagers.Select(
                                                                                                      m => new ModuleType {
                                                                                                                              Name = m.Metadata.ModuleType,
                                                                                                                              Type = m.Metadata.ModuleType,
                                                                                                                              CanCreate = CheckCollectionLimit(m.Metadata.ModuleType)
                                                                                                                          }
                                                                                                     ).OrderBy(
                                                                                                               x => x.Name
                                                                                                              ).ToList();
            // With no gateway managers registered there is nothing to offer, so an error dialog is
            // shown instead of the type selector.
            if (!modules.Any()) {
                DialogHelper.DisplayDialog(
                                           StringResources.Error_LoadingRecord,
                                           NavigationStringResources.Message_UnabelToFindAvailableGatewayTypes
                                          );
            } else {
                // Translate some module types.
                for (int i = 0; i < modules.Count; i++) {
                    // Only Name is replaced with a localized label, and Type keeps the raw module
                    // type. Matching ignores case, so "email" and "Email" both get the email
                    // label.
                    if (modules[i].Name.Equals("EMAIL", StringComparison.CurrentCultureIgnoreCase)) {
                        modules[i].Name = NavigationStringResources.Label_Email;
                    }

                    if (modules[i].Name.Equals("SMS", StringComparison.CurrentCultureIgnoreCase)) {
                        modules[i].Name = NavigationStringResources.Label_SMS;
                    }

                    if (modules[i].Name.Equals("Mobile", StringComparison.CurrentCultureIgnoreCase)) {
                        modules[i].Name = NavigationStringResources.Label_Mobile;
                    }

                    if (modules[i].Name.Equals("Voice", StringComparison.CurrentCultureIgnoreCase)) {
                        modules[i].Name = NavigationStringResources.Label_Voice;
                    }
                }

                var selector = new ModuleTypeSelector {
                                                          SelectionMessage = NavigationStringResources.Message_SelectTheGatewayTypeToCreate,
                                                          Modules = modules
                                                      };
                // If the dialog is cancelled, TypeToAdd is left unchanged and no gateway is added.
                if (Navigation.ShowDialog(NavigationStringResources.Label_NewGateway, selector)) {
                    // Kept on the editor because CreateViewModel has no selected item to read a
                    // new gateway's type from.
                    TypeToAdd = selector.SelectedModuleType;
                    await base.PerformAddNew();
                }
            }
        }

        /// <inheritdoc />
        protected override IGatewayEditViewModel CreateViewModel(IWin911BusinessObject selected, IGatewayEdit model = null) {
            // A null selection means a new gateway, so the type comes from the add dialog. An
            // existing item that is not an IGatewayView gives a null type, which GetManager
            // reports.
            string type = selected == null ? TypeToAdd : (selected as IGatewayView)?.Type;
            // Returns null when no manager is found, after GetManager has shown its dialog.
            return GetManager(type)?.Editor.CreateViewModel(selected, model);
        }

        /// <summary>
        /// Gets the manager for the given type.
        /// </summary>
        /// <param name="type">The type of gateway manager.</param>
        /// <returns>The manager.</returns>
        private IGatewayManagement GetManager(string type) {
            // Blank or whitespace types are reported before any lookup is tried.
            if (string.IsNullOrWhiteSpace(type)) {
                DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_UnableToDetermineGatewayType);
                return null;
            }

            // The match is an exact, case-sensitive comparison on the metadata module type. When
            // several managers share a type, the first one wins.
            Lazy<IGatewayManagement, IGatewayManagementMetadata> manager = CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault(
                m => m.Metadata.ModuleType == type
               );
            if (manager != null) {
                // Reading Value creates the lazily loaded manager on first use.
                return manager.Value;
            }

            // Shown in warning style, naming the type that had no manager.
            DialogHelper.DisplayDialog(
                                       StringResources.Error_LoadingRecord,
                                       string.Format(NavigationStringResources.Message_UnableToFindAGatewayManagerFor, type),
                                       DialogStyle.Warning
                                      );
            // Callers treat null as "already reported" and stop without showing a second message.
            return null;
        }

        /// <summary>
        /// Helper method to test if the licensed gateway limits have been violated.
        /// </summary>
        /// <param name="metadataModuleType">The module type metadata.</param>
        /// <returns>True if able to create.</returns>
        private bool CheckCollectionLimit(string metadataModuleType) {
            // Don't let gateways be added if the license is exceeded.
            int currentGatewayCountOfType = CollectionSelector.CollectionViewModel.Model.Count(
                                                                                               g => g.Type.Equals(metadataModuleType, StringComparison.OrdinalIgnoreCase)
                                                                                              );
            // The existing-gateway count above matches type case-insensitively, while this manager
            // lookup is case-sensitive.
            Lazy<IGatewayManagement, IGatewayManagementMetadata> gatewayType = CollectionSelector.CollectionViewModel.GatewayManagers.FirstOrDefault(
                                                                                                                                                     g => g.Metadata.ModuleType ==
                                                                                                                                                         metadataModuleType
                                                                                                                                                    );
            if (gatewayType != null) {
                // A limit of -1 means unlimited. Otherwise creation is allowed only while the
                // count is below the limit: with a limit of 3, two existing gateways give true and
                // three give false.
                if (gatewayType.Value.Editor.CollectionLimit == -1 || gatewayType.Value.Editor.CollectionLimit > currentGatewayCountOfType) {
                    return true;
                }
            }

            // A module type with no matching manager is treated as not creatable.
            return false;
        }
    }
}
