/*
 * Manages the list of message formats by handing view-model creation and model copying to a format
 * manager chosen by the format's module-type string. The constructor fills the shared module list
 * from the selector's managers and connects the content control's filter and add-by-module
 * callbacks to this editor. `TypeToAdd` must be set before an add, because a new item arrives at
 * `CreateViewModel` with no selection to read a type from. `IsSimpleFormatSelected` is shared by
 * the grid filter, the defaults given to new models and the empty-list ad message.
 */
namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    using System;
    using System.Threading.Tasks;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Csla.Core;

    using BusinessCore.Enumerations;
    using BusinessCore.Interfaces;
    using BusinessCore.MessageData;
    using Controls;
    using PresentationCore.Controls.CollectionEditor;
    using PresentationCore.Controls.CollectionSelector;
    using static PresentationCore.Controls.ModuleTypeSelector.ModuleTypeSelector;
    using PresentationCore.Enumerations;
    using PresentationCore.Helpers;
    using PresentationCore.Interfaces;
    using PresentationCore.Interfaces.Formats;
    using StringResourceCore.Resources;
    using Strings.Resources;
    using Telerik.Windows.Controls;

    public class FormatCollectionEditor : FormatLeftCollectionEditor<IFormatEditViewModel, IFormatEdit, IFormatEditCollection, Business.Licensing.LicenseView>
    {
        #region Properties

        public string PromptMessage { get; set; } = string.Empty;

        public FormatCollectionSelector CollectionSelector { get; }

        public string TypeToAdd { get; set; }

        public bool IsSimpleFormatSelected { get; set; }
        /// <summary>
        /// Static, so every editor instance shares one list; each constructor clears it and refills
        /// it from its own selector's managers.
        /// </summary>
        public static ObservableCollection<ModuleType> Modules =  new ObservableCollection<ModuleType>();

        #endregion


        #region Constructors
        public FormatCollectionEditor() : this(new FormatCollectionSelector())
        {
        }

        public FormatCollectionEditor(FormatCollectionSelector selector) : base(selector)
        {
            CollectionSelector = selector;
            IsSimpleFormatSelected = true;
            // Without this clear, building a second editor would add every module type a second
            // time.
            Modules.Clear();
            GetModuleTypes().ForEach(m => Modules.Add(m));
            // The two callbacks are connected only when the base supplies a content control;
            // otherwise filtering and add-by-module are never routed here.
            if (ContentControl != null)
            {
                ContentControl.FilterDelegate = FilterByFormatType;
                ContentControl.AddModuleFilterDelegate = AddModuleFilter;
            }

            // Any change in the grid's item count re-evaluates whether the ad message should show.
            selector.GridView.Items.CollectionChanged += SelectorItems_CollectionChanged;
        }
        #endregion


        #region Methods

        /// <summary>
        /// Existing utilizers are checked before the loading flag, so a format with known users
        /// gets the prohibited message even while loading continues.
        /// </summary>
        protected override DeletePrompt GetDeletePrompt()
        {
            if (ObjectViewModel.Utilizers.Any())
                return new DeletePrompt(false, StringResources.Message_DeletionProhibitedFormat);
            if (ObjectViewModel.UtilizersLoading)
                return new DeletePrompt(false, StringResources.Message_DeletionProhibitedFormatBusy);
            return base.GetDeletePrompt();

        }

        /// <summary>
        /// In multi-delete mode the utilizers are fetched again for the current model's id. A
        /// failed fetch is treated like a format in use: it sets the prohibited message, the same
        /// as a non-empty result.
        /// </summary>
        public override async Task DeleteButtonClick(object sender, RoutedEventArgs args)
        {
            UtilizerProviderBusyIndicator.IsBusy = true;
            if (_isMultiDeleteMode)
            {
                var utilizersResult = await UtilizerProvider.GetUtilizerCollectionAsync(new List<Guid>{ObjectViewModel.Model.Id});
                PromptMessage = (!utilizersResult.Succeeded || (utilizersResult.Result != null && utilizersResult.Result.Any())) 
                        ? StringResources.Message_DeletionProhibitedFormat 
                        : string.Empty;
            }
            await base.DeleteButtonClick(sender, args);
            UtilizerProviderBusyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Stores the requested module type so that `CreateViewModel`, which is called with a null
        /// selection for a new item, can pick the matching manager.
        /// </summary>
        public void AddModuleFilter(string typeToAdd)
        {
            TypeToAdd = typeToAdd;
            PerformAddNew();
        }

        /// <summary>
        /// Once the base has created the item, a new model takes its simple flag from the active
        /// filter. Simple formats also have their `FormatType` reset to `None`.
        /// </summary>
        protected override async Task PerformAddNew()
        {
            await base.PerformAddNew();

            if (ObjectViewModel?.Model != null && ObjectViewModel.Model.IsNew)
            {
                ObjectViewModel.Model.IsSimpleFormat = IsSimpleFormatSelected;
                if (IsSimpleFormatSelected)
                {
                    ObjectViewModel.Model.FormatType = MessageFormats.None;
                }
            }
        }

        protected override IFormatEditViewModel CreateViewModel(IWin911BusinessObject selected, IFormatEdit model = null)
        {
            // With no selection the pending `TypeToAdd` is used. A selection that is not an
            // `IFormatView` yields a null type, so `GetManager` shows a dialog and this method
            // returns null.
            var type = selected == null ? TypeToAdd : (selected as IFormatView)?.Type;
            var fm = GetManager(type);
            return fm?.FormatCollectionEditor.CreateViewModel(selected, model);
        }

        /// <summary>
        /// Unlike `CreateViewModel`, a missing manager here throws after `GetManager` has already
        /// shown its dialog; a null model returns null without any lookup.
        /// </summary>
        protected override async Task<IFormatEdit> CreateModelCopy(IFormatEdit model)
        {
            if (model == null)
                return null;

            var fm = GetManager(model.Type);

            if (fm == null)
                throw new ArgumentException(string.Format(NavigationStringResources.Message_UnableToFindFormatManagerFor, model.Type, model.GetType()));

            return await fm.FormatCollectionEditor.CreateModelCopy(model);
        }

        private void SelectorItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ToggleAdMessage();
        }

        private void FilterByFormatType(bool isSimpleFormatFilter)
        {
            IsSimpleFormatSelected = isSimpleFormatFilter;
            CollectionSelector.FilterGridByFormatType(IsSimpleFormatSelected);
        }

        private void ToggleAdMessage()
        {
            // The ad shows only when the grid is empty and the simple-format filter is active.
            ContentControl?.ToggleAdMessage(CollectionSelector.GridView.Items.Count == 0 && IsSimpleFormatSelected);
        }

        /// <summary>
        /// Compares the type with each export's `ModuleType` using ordinal string equality. A blank
        /// type shows an Ok dialog, and an unmatched type shows a Retry dialog; both return null.
        /// Reading `Value` creates the manager on first use.
        /// </summary>
        private IFormatManagement GetManager(string type)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, NavigationStringResources.Message_UnableToDetermineFormatType, DialogStyle.Ok, null);
                return null;
            }

            var manager = CollectionSelector.CollectionViewModel.FormatManagers.FirstOrDefault(m => m.Metadata.ModuleType == type);
            if (manager != null) return manager.Value;

            DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord,
                    string.Format(NavigationStringResources.Message_UnableToFindFormatManagerForOne, type), DialogStyle.Retry, null);
            return null;
        }

        /// <summary>
        /// Each manager becomes a creatable entry whose `Name` and `Type` are both its module type,
        /// sorted by name.
        /// </summary>
        private List<ModuleType> GetModuleTypes()
        {
            return CollectionSelector.CollectionViewModel.FormatManagers.Select(m => new ModuleType()
        {
            Name = m.Metadata.ModuleType,
            Type = m.Metadata.ModuleType,
            CanCreate = true
        }).OrderBy(x => x.Name).ToList();
        }
        #endregion

    }
}
