/*
 * Edits the list of message formats by sending each record to a format manager chosen by its
 * module type string. The constructor fills the shared Modules list from the available managers.
 * It also subscribes to the content control's filter and add delegates and to item changes in the
 * selector grid. Adding an item stores the requested type in TypeToAdd; CreateViewModel and
 * CreateModelCopy then find the matching manager through GetManager and pass the work to that
 * manager's own editor. IsSimpleFormatSelected drives the grid filter, the ad message and the
 * defaults set on new models.
 */
using Csla.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Navigation.Business.Licensing;
using TELTATRA.Navigation.UI.WPF.Controls;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Controls.CollectionEditor;
using TELTATRA.PresentationCore.Controls.CollectionSelector;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces.Formats;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.PresentationCore.Utilities;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    public class FormatCollectionEditor : FormatLeftCollectionEditor<IFormatEditViewModel, IFormatEdit, IFormatEditCollection, LicenseView>
    {
        /// <summary>
        /// Static, so every editor instance shares one list, and each construction clears it and
        /// refills it from that instance's format managers.
        /// </summary>
        public static ObservableCollection<ModuleTypeSelector.ModuleType> Modules = new ObservableCollection<ModuleTypeSelector.ModuleType>();

        public string PromptMessage { get; set; } = string.Empty;

        public FormatCollectionSelector CollectionSelector { get; }

        public FormatCollectionEditor()
            : this(new FormatCollectionSelector())
        {
        }

        public FormatCollectionEditor(FormatCollectionSelector selector)
            : base(selector)
        {
            CollectionSelector = selector;
            // Set before any filter event arrives, so the editor starts on simple formats and new
            // models default to simple until FilterByFormatType changes it.
            IsSimpleFormatSelected = true;

            Modules.Clear();
            GetModuleTypes().ForEach(m => Modules.Add(m));

            // ContentControl may be null here, so the filter and add delegates are wired only when
            // it exists; ToggleAdMessage checks it again later.
            var contenControl = ContentControl;
            if (contenControl != null)
            {
                contenControl.FilterDelegate += FilterByFormatType;
                contenControl.AddModuleFilterDelegate += AddModuleFilter;
            }

            // Re-evaluates the ad message whenever the grid's item set changes.
            selector.GridView.Items.CollectionChanged += SelectorItems_CollectionChanged;
        }

        protected override DeletePrompt GetDeletePrompt()
        {
            // Deletion is blocked while any utilizer is known, and also while utilizers are still
            // loading, so a format whose users are not yet counted cannot be removed; only when
            // neither applies does the base prompt decide.
            if (ObjectViewModel.Utilizers.Any())
                return new DeletePrompt(false, StringResources.Message_DeletionProhibitedFormat);
            else if (ObjectViewModel.UtilizersLoading)
                return new DeletePrompt(false, StringResources.Message_DeletionProhibitedFormatBusy);
            else
                return base.GetDeletePrompt();
        }

        private void SelectorItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ToggleAdMessage();
        }

        public override async Task DeleteButtonClick(object sender, System.Windows.RoutedEventArgs args)
        {
            UtilizerProviderBusyIndicator.IsBusy = true;
            // Only in multi-delete mode is the utilizer check done here, and it asks the provider
            // about the current model's Id alone.
            if (_isMultiDeleteMode)
            {
                GenericResult<List<Guid>> results = await UtilizerProvider.GetUtilizerCollectionAsync(new System.Collections.Generic.List<Guid>() { ObjectViewModel.Model.Id });
                // Reads as "not succeeded, or a non-null non-empty result", so a failed query also
                // gives the prohibition message, while a successful query with a null or empty
                // list clears it.
                if (!results.Succeeded || results.Result != null && results.Result.Any())
                {
                    PromptMessage = StringResources.Message_DeletionProhibitedFormat;
                }
                else
                {
                    PromptMessage = string.Empty;
                }
            }
            // The busy indicator stays on across both the utilizer query and the base deletion.
            await base.DeleteButtonClick(sender, args);
            UtilizerProviderBusyIndicator.IsBusy = false;
        }

        public string TypeToAdd { get; set; }

public bool IsSimpleFormatSelected { get; set; }

        /// <summary>
        /// Reached through the content control's add delegate; the type must be stored before
        /// PerformAddNew because CreateViewModel reads TypeToAdd when nothing is selected.
        /// </summary>
        public void AddModuleFilter(string typeToAdd)
        {
            TypeToAdd = typeToAdd;
            PerformAddNew();
        }

        protected override async Task PerformAddNew()
        {
            await base.PerformAddNew();
            // Only freshly created models are changed; if the base produced no model or an
            // existing one, nothing is set.
            if (ObjectViewModel?.Model != null && ObjectViewModel.Model.IsNew)
            {
                // Copies the current filter onto the new model; simple formats also get Email as
                // their format type, while other formats keep what the base set.
                ObjectViewModel.Model.IsSimpleFormat = IsSimpleFormatSelected;
                if (IsSimpleFormatSelected)
                {
                    ObjectViewModel.Model.FormatType = MessageFormats.Email;
                }
            }
        }

        private void FilterByFormatType(Boolean isSimpleFormatFilter)
        {
            IsSimpleFormatSelected = isSimpleFormatFilter;
            CollectionSelector.FilterGridByFormatType(IsSimpleFormatSelected);
        }


        private void ToggleAdMessage()
        {
            if (ContentControl != null)
            {
                // Shown only when the grid has no items and the simple format filter is active;
                // for example, 0 items with the simple filter off hides it.
                ContentControl.ToggleAdMessage(CollectionSelector.GridView.Items.Count == 0 && IsSimpleFormatSelected);
            }
        }


        // Override to create a new concrete view model in the concrete editor
        protected override IFormatEditViewModel CreateViewModel(IWin911BusinessObject selected, IFormatEdit model = null)
        {
            // With no selection the item is new, so the type comes from TypeToAdd; otherwise it is
            // the selected IFormatView's Type, or null when the selection is not an IFormatView.
            string selectedType = selected == null ? TypeToAdd : (selected as IFormatView)?.Type;

            var manager = GetManager(selectedType);
            // Returns null when no manager matches, after GetManager has already shown an error
            // dialog.
            return manager?.FormatCollectionEditor.CreateViewModel(selected, model);
        }

        protected override async Task<IFormatEdit> CreateModelCopy(IFormatEdit model)
        {
            if (model == null)
            {
                return null;
            }
            var manager = GetManager(model.Type);
            // Unlike CreateViewModel, a missing manager here throws, after the dialog GetManager
            // has already displayed.
            if (manager == null)
            {
                throw new System.Exception(string.Format(NavigationStringResources.Message_UnableToFindFormatManagerFor, model.Type, model.GetType()));
            }
            return await manager.FormatCollectionEditor.CreateModelCopy(model);
        }

        private IFormatManagement GetManager(string type)
        {
            // A blank or whitespace type shows an error dialog and returns null without searching.
            if (string.IsNullOrWhiteSpace(type))
            {
                DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_UnableToDetermineFormatType, DialogStyle.Error);
                return null;
            }
            // Takes the first manager whose metadata ModuleType equals the type under ordinal,
            // case-sensitive string equality.
            var manager = CollectionSelector.CollectionViewModel.FormatManagers.FirstOrDefault(m => m.Metadata.ModuleType == type);
            if (manager != null)
            {
                return manager.Value;
            }
            else
            {
                DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, string.Format(NavigationStringResources.Message_UnableToFindFormatManagerForOne, type), DialogStyle.Error);
                return null;
            }
        }

        /// <summary>
        /// Builds one entry per format manager, with Name and Type both taken from its ModuleType
        /// and CanCreate always true, sorted by name.
        /// </summary>
        private List<ModuleTypeSelector.ModuleType> GetModuleTypes()
        {
            return
                CollectionSelector.CollectionViewModel.FormatManagers.Select(
                    m =>
                        new ModuleTypeSelector.ModuleType()
                        {
                            Name = m.Metadata.ModuleType,
                            Type = m.Metadata.ModuleType,
                            CanCreate = true
                        })
                    .OrderBy(x => x.Name)
                    .ToList();
        }
    }
}
