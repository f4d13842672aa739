/*
 * Provides an abstract WPF editor that pairs a collection selector with a single-item view model
 * and drives the toolbar's add, copy, import, delete and configure buttons. Selection changes from
 * the selector set the mode. No selection clears the view model, one selection loads that item
 * (outside the center display), and several selections enter multi-delete mode by copying the
 * selected ids into a shared list. Add, copy and load each build a new view model, subscribe to
 * its ModelLoaded event to raise ModelChanged, and then await RefreshVM. Deletion either checks
 * utilizers and confirms a batch, or confirms a single item, and ReflectDeletion then refreshes
 * and reselects in the selector.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.Messages;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.PresentationCore;
using TELTATRA.PresentationCore.Converters;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.ViewModels;
using Csla;
using Csla.Core;
using Telerik.Windows.Controls;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Controls.CollectionEditor;

public abstract class CollectionEditor<TObjectViewModel, TObject, TObjectCollection, TLicense, TViewTemplate> :
        TemplateControl<TViewTemplate>, ICollectionEditor, IEditViewModeControl, IInvalidateWorkspaces
        where TObjectViewModel : IWin911InstanceViewModel<TObjectViewModel, TObject>
        where TObject : IWin911BusinessBase
        where TObjectCollection : IWin911BusinessObjectCollection<TObject>
        where TLicense : LicenseViewBase<TLicense>
        where TViewTemplate : UserControl, ICollectionEditorTemplate, new()
{
    #region Template Controls

    /// <summary>
    /// Each of these properties reads the matching member of ContentControl on every access instead
    /// of caching it, so ContentControl must already be set when the constructor first touches
    /// them.
    /// </summary>
    public ContentPresenter _collectionSelectorContainer => ContentControl.CollectionSelectorContainerTemplate;
    public Grid Toolbar => ContentControl.ToolbarTemplate;
    public RadButton AddButton => ContentControl.AddButtonTemplate;
    public RadButton CopyButton => ContentControl.CopyButtonTemplate;
    public RadButton ImportButton => ContentControl.ImportButtonTemplate;
    public RadButton DeleteButton => ContentControl.DeleteButtonTemplate;
    public RadBusyIndicator licenseBusyIndicator => ContentControl.LicenseBusyIndicatorTemplate;
    public RadBusyIndicator UtilizerProviderBusyIndicator => ContentControl.UtilizerProviderBusyIndicatorTemplate;
    public RadBusyIndicator DeletionBusyIndicator => ContentControl.DeletionBusyIndicatorTemplate;
    /// <summary>
    /// DisplayType decides whether a single selection loads the item and whether the toolbar and
    /// selector are bound to IsDirty.
    /// </summary>
    public DisplayLocationType DisplayType => ContentControl.DisplayTypeTemplate;
 
    #endregion

    #region Flags

    private bool _hasCopyButton = true;
    /// <summary>
    /// The setter shows and enables the button, or hides and disables it. UpdateCopyButton later
    /// recomputes IsEnabled from the multi-delete and IsVersion3 rules, so the enable set here is
    /// only a starting state.
    /// </summary>
    protected bool HasCopyButton
    {
        get { return _hasCopyButton; }
        set
        {
            _hasCopyButton = value;
            if (_hasCopyButton)
            {
                CopyButton.IsEnabled = true;
                CopyButton.Visibility = Visibility.Visible;
            }
            else
            {
                CopyButton.IsEnabled = false;
                CopyButton.Visibility = Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// When false, copying is refused for a current view model whose Id reports IsVersion3.
    /// </summary>
    protected bool CanCopyVersion3Objects { get; set; } = true;

    /// <summary>
    /// Visibility follows HasCopyButton, then IsEnabled is decided in order: multi-delete mode
    /// disables it, CanCopyVersion3Objects enables it, and otherwise the current Id's IsVersion3
    /// decides.
    /// </summary>
    private void UpdateCopyButton()
    {
        CopyButton.Visibility = HasCopyButton ? Visibility.Visible : Visibility.Collapsed;

        if (_isMultiDeleteMode)
        {
            CopyButton.IsEnabled = false;
            return;
        }

        if (CanCopyVersion3Objects)
        {
            CopyButton.IsEnabled = true;
            return;
        }

        // With no view model the null-conditional yields null, and null != true is true, so the
        // button stays enabled.
        CopyButton.IsEnabled = ObjectViewModel?.Id.IsVersion3() != true;
    }

    private bool _isRefreshing;
    /// <summary>
    /// IsRefreshing is true between the selector's ItemsRefreshing and ItemsRefreshed events and
    /// blocks Add while the list reloads.
    /// </summary>
    public bool IsRefreshing
    {
        get { return _isRefreshing; }
        set
        {
            _isRefreshing = value;
            UpdateAddButtonEnabled();
        }
    }

    private bool _isNewModel;
    /// <summary>
    /// Set from HandleViewModelModelChanged, so it tracks whether the current model is unsaved and
    /// new. It refreshes both the add and copy buttons.
    /// </summary>
    public bool IsNewModel
    {
        get { return _isNewModel; }
        set
        {
            _isNewModel = value;
            UpdateAddButtonEnabled();
            UpdateCopyButton();
        }
    }

    private bool _isAddAllowed = true;
    public bool IsAddAllowed
    {
        get { return _isAddAllowed; }
        set
        {
            _isAddAllowed = value;
            UpdateAddButtonEnabled();
        }
    }

    private bool _isLicenseBusy;
    public bool IsLicenseBusy
    {
        get { return _isLicenseBusy; }
        set
        {
            _isLicenseBusy = value;
            UpdateAddButtonEnabled();
        }
    }

    /// <summary>
    /// All four conditions must hold. For example, while a freshly added model is being edited,
    /// IsNewModel is true and Add stays disabled until the model is no longer new.
    /// </summary>
    public bool IsAddButtonEnabled => IsAddAllowed && !IsLicenseBusy && !IsNewModel && !IsRefreshing;

    public void UpdateAddButtonEnabled()
    {
        AddButton.IsEnabled = IsAddButtonEnabled;
    }

    #endregion

    protected CollectionEditor(ICollectionSelector collectionSelector)
    {
        ToolTipService.SetToolTip(AddButton, StringResources.Command_Create);
        ToolTipService.SetToolTip(CopyButton, StringResources.Command_Edit_Copy);
        ToolTipService.SetToolTip(ImportButton, StringResources.Command_Import);
        ToolTipService.SetToolTip(DeleteButton, StringResources.Command_Delete);

        licenseBusyIndicator.BusyContent = StringResources.Message_LoadingLicense;

        // The tooltips and busy text above only touch the template. The selector is checked before
        // anything subscribes to it.
        if (collectionSelector == null)
        {
            throw new ArgumentNullException(nameof(collectionSelector));
        }

        CollectionSelector = collectionSelector;

        // The refresh events toggle IsRefreshing, and selection changes drive which view model is
        // shown.
        CollectionSelector.ItemsRefreshing += CollectionSelectorItemsRefreshing;
        CollectionSelector.ItemsRefreshed += CollectionSelectorItemsRefreshed;
        CollectionSelector.SelectionChanged += CollectionSelectorSelectionChanged;

        _collectionSelectorContainer.Content = CollectionSelector;

        AddButton.Click += AddButtonClick;
        DeleteButton.Click += DeleteButtonClickHandler;
        ImportButton.Click += ImportButtonClick;
        CopyButton.Click += CopyButtonClick;
        // the left templates have no configure button
        if (ContentControl.ConfigureButtonTemplate != null)
        {
            ContentControl.ConfigureButtonTemplate.Click += ConfigureButtonClick;
        }
        ContentControl.Collapse.Click += HandleCollapse;
        // Outside the center display, both containers bind IsEnabled to the IsDirty path of the
        // inherited DataContext through NotConverter. FallbackValue true keeps them enabled when
        // that path cannot be resolved, for example with no DataContext.
        if (DisplayType != DisplayLocationType.Center)
        {
            var myBinding = new Binding("IsDirty")
            {
                Mode = BindingMode.OneWay,
                Converter = new NotConverter(),
                FallbackValue = true
            };
            ContentControl.ButtonsContainer.SetBinding(UIElement.IsEnabledProperty, myBinding);
            ContentControl.CollectionSelectorContainerTemplate.SetBinding(UIElement.IsEnabledProperty, myBinding);
        }
    }

    #region Properties and Events

    public event EventHandler<EventArgs<bool>> Collapse;

    /// <summary>
    /// These three events start with an empty delegate, so the On... methods raise them without a
    /// null check. Collapse and WorkspacesInvalidated have no default and use ?.Invoke.
    /// </summary>
    public event EventHandler ModelChanging = delegate { };

    public event EventHandler<ModelEventArgs> ModelChanged = delegate { };
    public event EventHandler ItemsRefreshed = delegate { };


    #region Collapsed Property

    /// <summary>
    /// The collapsed state is stored as the Collapse button's visibility: a hidden button means
    /// collapsed. The setter returns early when nothing changes, so the Collapse event fires only
    /// on a real change and carries the new state.
    /// </summary>
    public bool IsCollapsed
    {
        get => ContentControl.Collapse.Visibility == Visibility.Collapsed;
        set
        {
            if (value == IsCollapsed)
                return;
            ContentControl.Collapse.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            Collapse?.Invoke(this, new EventArgs<bool>(IsCollapsed));
        }
    }
    #endregion

    #region MultiDelete Property

    /// <summary>
    /// _isMultiDeleteMode is set only while more than one item is selected. _itemIdsForDeletion
    /// holds those ids, and PerformDelete also reuses it to pass a single deleted id to
    /// ReflectDeletion.
    /// </summary>
    protected bool _isMultiDeleteMode;
    protected readonly List<Guid> _itemIdsForDeletion = new();
    #endregion

    #region EditMode Property
    #endregion

    #region Utilizers
    /// <summary>
    /// Assigning any UtilizerProvider makes CheckUtilizers query it before a multi-delete. Without
    /// one, the batch goes straight to confirmation.
    /// </summary>
    public virtual bool ContainsUtilizers => UtilizerProvider != null;
    public virtual IUtilizerProvider UtilizerProvider { get; set; }
    /// <summary>
    /// Holds the utilizer ids returned by the most recent check and is cleared at the start of each
    /// check.
    /// </summary>
    protected List<Guid> UtilizationCollection = new();
    #endregion

    /// <summary>
    /// Sent by the parameterless OnWorkspacesInvalidated. It starts empty and can be filled by
    /// derived classes.
    /// </summary>
    protected List<string> AffectedWorkspaces { get; } = new List<string>();

    #region Mode Property

    private DisplayMode _mode;
    /// <summary>
    /// The setter enables the whole control only in DisplayMode.View; any other mode disables it.
    /// </summary>
    public virtual DisplayMode Mode
    {
        get => _mode;
        set
        {
            _mode = value;
            IsEnabled = Mode == DisplayMode.View;
        }
    }
    #endregion

    #region SupportsImport Property
    /// <summary>
    /// Write-only switch that shows or collapses the import button.
    /// </summary>
    protected bool SupportsImport
    {
        set => ImportButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
    }
    #endregion

    #region ObjectViewModel Property

    private TObjectViewModel _objectViewModel;
    /// <summary>
    /// Assigning an equal value does nothing. Otherwise the ModelChanged subscription moves from
    /// the old view model to the new one, so only the current view model updates IsNewModel. The
    /// handler is then called directly so the buttons are recomputed at once, including when the
    /// new value is null.
    /// </summary>
    protected TObjectViewModel ObjectViewModel
    {
        get => _objectViewModel;
        set
        {
            if (EqualityComparer<TObjectViewModel>.Default.Equals(_objectViewModel, value))
            {
                return;
            }

            if (_objectViewModel != null)
            {
                _objectViewModel.ModelChanged -= HandleViewModelModelChanged;
            }

            _objectViewModel = value;

            if (_objectViewModel != null)
            {
                _objectViewModel.ModelChanged += HandleViewModelModelChanged;
            }

            HandleViewModelModelChanged(this, EventArgs.Empty);
        }
    }
    #endregion

    #region CollectionSelector Property
    public ICollectionSelector CollectionSelector { get; private set; }
    #endregion

    #region Navigation Property
    /// <summary>
    /// Passes straight through to the selector and holds no state of its own.
    /// </summary>
    public IChildDisplayProvider Navigation
    {
        get => CollectionSelector.Navigation;
        set => CollectionSelector.Navigation = value;
    }
    #endregion

    /// <summary>
    /// Clearing through the setter resets IsNewModel, and ModelChanged is then raised with a null
    /// view model. ModelChanging is not raised first.
    /// </summary>
    public void ClearViewModel()
    {
        ObjectViewModel = default;
        OnModelChanged();
    }

    #endregion

    /// <summary>
    /// Refreshes the view model and displays the letest data in the DetailEditor.
    /// </summary>
    public virtual void Refresh()
    {
        // The copy button is recomputed before the reload. The selector's refresh is not awaited,
        // so this returns before the list has reloaded.
        UpdateCopyButton();
        CollectionSelector?.RefreshCollection();
    }

    #region Events

    /// <summary>
    /// Raises the <see cref="ModelChanging"/> event.
    /// </summary>
    protected virtual void OnModelChanging()
    {
        ModelChanging(this, EventArgs.Empty);
    }

    /// <summary>
    /// Raises the <see cref="ModelChanged"/> event.
    /// </summary>
    protected virtual void OnModelChanged(bool hasBeenSelected = false)
    {
        if (hasBeenSelected && (ObjectViewModel != null && ObjectViewModel.Model?.IsNew == true))
        {
            Refresh();
            return;
        }

        ModelChanged(this, new ModelEventArgs(ObjectViewModel));
    }

    protected virtual void OnItemsRefreshed()
    {
        ItemsRefreshed(this, EventArgs.Empty);
    }

    #endregion

    #region Operations

    /// <summary>
    /// IsNewModel becomes true only when both the view model and its model exist and the model's
    /// IsNew is true.
    /// </summary>
    protected virtual void HandleViewModelModelChanged(object sender, EventArgs e)
    {
        IsNewModel = ObjectViewModel?.Model?.IsNew == true;
    }

    #region Add

    /// <summary>
    /// With unsaved changes, the user is asked to confirm, and only DialogResult true continues
    /// inside the callback. The handler returns as soon as the prompt is shown.
    /// </summary>
    protected virtual async void AddButtonClick(object sender, RoutedEventArgs args)
    {
        if (ObjectViewModel != null && ObjectViewModel.HasChanges)
        {
            DialogHelper.PromptUser(StringResources.Message_ConfirmCancel, async (o, eventArgs) =>
            {
                if (eventArgs.DialogResult != true)
                {
                    return;
                }

                await PerformAddNew();
            });
            return;
        }

        await PerformAddNew();
    }

    /// <summary>
    /// The selector is cleared, ModelChanging is raised, and a view model is created with neither a
    /// selection nor a model, which takes the CreateNew path. If creation yields null, ModelChanged
    /// is raised at once. Otherwise ModelLoaded is hooked before RefreshVM is awaited, so the load
    /// that RefreshVM performs raises ModelChanged.
    /// </summary>
    protected virtual async Task PerformAddNew()
    {
        CollectionSelector.UnselectAll();
        OnModelChanging();
        ObjectViewModel = CreateViewModel(null);

        if (ObjectViewModel == null)
        {
            OnModelChanged();
            return;
        }

        ObjectViewModel.ModelLoaded += (o, e) =>
        {
            OnModelChanged();         
        };

        await ObjectViewModel.RefreshVM();
    }

    #endregion

    #region Copy

    /// <summary>
    /// Asks the CSLA DataPortal to create a new TObject, passing the existing model as the create
    /// criteria. Derived editors can override this to change how copies are produced.
    /// </summary>
    protected virtual async Task<TObject> CreateModelCopy(TObject model)
    {
        return await DataPortal.CreateAsync<TObject>(model);
    }

    public virtual async void CopyButtonClick(object sender, RoutedEventArgs args)
    {
        // Waits until the current model reports no validation errors before the copy is requested.
        await (((IWin911ViewModel)ObjectViewModel)?.Model as INotifyDataErrorInfo).WaitForNoErrors();

        // The original view model is kept because the property is replaced below, and
        // InitializeFromCopy needs the source.
        var originalViewModel = ObjectViewModel;
        TObject copy;
        try
        {
            copy = await CreateModelCopy(originalViewModel.Model);
        }
        catch (Exception ex)
        {
            // The ITEMALREADYEXISTS marker in the message is swapped for the localized warning.
            // The method then returns with the view model unchanged and without raising
            // ModelChanging.
            string message = ex.Message?.Replace(StaticMessages.ITEMALREADYEXISTS, StringResources.Warning_AlreadyExists);

            DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, message, DialogStyle.Alert);
            return;
        }

        OnModelChanging();
        // Copy flagged with new so that parent 
        // object can dissallow changes to name properties 
        copy.MakeNew(false);

        CollectionSelector.UnselectAll();

        // Passing the copy as the model makes CreateViewModel wrap it through CreateFromModel
        // instead of creating an empty one.
        ObjectViewModel = CreateViewModel(null, copy);
        ObjectViewModel.InitializeFromCopy(originalViewModel);

        ObjectViewModel.ModelLoaded += (o, e) =>
        {
            OnModelChanged(false);
        };

        var result = await ObjectViewModel.RefreshVM();
        // On failure the error is shown, the half-built copy is dropped, and ModelChanged reports
        // a null view model.
        if (!result.Succeeded)
        {
            DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, string.Format(StringResources.Error_UnableToCopy, result.Error), DialogStyle.Alert);
            ObjectViewModel = default;
            OnModelChanged();
        }
    }

    /// <summary>
    /// The default allows deletion with the standard confirmation text. Overrides can return
    /// CanDelete false together with an explanation, which is then shown as an alert.
    /// </summary>
    protected virtual DeletePrompt GetDeletePrompt()
    {
        return new DeletePrompt(true);
    }
    #endregion

    #region Delete
    /// <summary>
    /// Wraps the Task-returning DeleteButtonClick so it can serve as a Click handler while staying
    /// overridable.
    /// </summary>
    private async void DeleteButtonClickHandler(object sender, RoutedEventArgs args)
    {
        await DeleteButtonClick(sender, args);
    }

    public virtual async Task DeleteButtonClick(object sender, RoutedEventArgs args)
    {
        await PerformDelete(null);
    }

    /// <summary>
    /// Multi-delete mode goes through CheckUtilizers. Otherwise the prompt decides between
    /// confirmation and an alert, and the blocked path returns null, so callers must accept a null
    /// result.
    /// </summary>
    public virtual async Task<GenericResult> PerformDelete(IWin911BusinessObject selected)
    {
        if (_isMultiDeleteMode)
        {
            return await CheckUtilizers();
        }

        DeletePrompt deletePrompt = GetDeletePrompt();
        if (deletePrompt.CanDelete)
        {
            // Ask if the detail object can be deleted.
            return await PerformSingleDelete(GetDeletePrompt());
        }
        else
        {
            DialogHelper.DisplayDialog(StringResources.Header_UnableToDelete, deletePrompt.Text, DialogStyle.Alert);
        }

        return null;
    }

    /// <summary>
    /// Checks the utilizers on the itemsForDeletion collection
    /// </summary>
    private async Task<GenericResult> CheckUtilizers()
    {
        if (ContainsUtilizers)
        {
            UtilizerProviderBusyIndicator.IsBusy = true;
            await Task.Delay(TimeSpan.FromMilliseconds(100));
            var response = await UtilizerProvider.GetUtilizerCollectionAsync(_itemIdsForDeletion);

            UtilizationCollection.Clear();

            // A null Result leaves the list empty, so a successful response without a result
            // counts as having no utilizers.
            if (response.Result != null)
            {
                UtilizationCollection.AddRange(response.Result);
            }

            UtilizerProviderBusyIndicator.IsBusy = false;
            await Task.Delay(TimeSpan.FromMilliseconds(100));

            if (response.Succeeded)
            {
                if (UtilizationCollection == null || !UtilizationCollection.Any())
                {
                    return await PerformMultiDelete();
                }
                else
                {
                    DialogHelper.DisplayDialog(StringResources.Header_UnableToDelete, StringResources.Message_UnableToDelete, DialogStyle.Alert, null);
                    return new GenericResult(StringResources.Message_UnableToDelete);
                }
            }
            else
            {
                // A failed lookup stops the deletion and reports the provider's error in both the
                // dialog and the result.
                var error = string.Format(StringResources.Message_UnableToDetermineUtilizers, response.Error);
                DialogHelper.DisplayDialog(StringResources.Header_UnableToDelete, error, DialogStyle.Alert, null);
                return new GenericResult(error);
            }
        }
        else
        {
            return await PerformMultiDelete();
        }
    }

    /// <summary>
    /// The confirmation text is formatted with the number of ids, for example 3. Declining returns
    /// a user-cancelled result without deleting anything.
    /// </summary>
    private async Task<GenericResult> PerformMultiDelete()
    {
        if (await DialogHelper.PromptUserAsync(string.Format(StringResources.Message_ConfirmMultiDelete, _itemIdsForDeletion.Count)))
        {
            return await ExecuteMultiDelete();
        }
        else
        {
            return new GenericResult(StringResources.Message_UserCancelled);
        }
    }

    /// <summary>
    /// Deletes every id in one DataPortal call on the collection type, with the ids wrapped in
    /// CSLA's MobileList.
    /// </summary>
    protected virtual async Task PerformCollectionItemsDeletion(List<Guid> idsForDeletion)
    {
        await DataPortal.DeleteAsync<TObjectCollection>(new MobileList<Guid>(idsForDeletion));
    }

    /// <summary>
    /// Performs the Collection Item deletion.
    /// </summary>
    protected virtual async Task<GenericResult> ExecuteMultiDelete()
    {
        DeletionBusyIndicator.IsBusy = true;
        await Task.Delay(TimeSpan.FromMilliseconds(100));
        var notDeleted = new List<Guid>();
        GenericResult response;
        try
        {
            await PerformCollectionItemsDeletion(_itemIdsForDeletion);
            response = new GenericResult(true);
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
            DialogHelper.DisplayDialog(StringResources.Header_DeletionError, StringResources.Message_DeletionError + Environment.NewLine + ex.Message, DialogStyle.Alert);
            notDeleted.AddRange(_itemIdsForDeletion);
            response = new GenericResult(StringResources.Message_DeletionError + Environment.NewLine + ex.Message);
        }
        finally
        {
            DeletionBusyIndicator.IsBusy = false;
            await Task.Delay(TimeSpan.FromMilliseconds(100));
            await ReflectDeletion(notDeleted);
        }
        return response;
    }

    /// <summary>
    /// If any id failed, the whole collection is reloaded. Otherwise the refresh receives the
    /// deleted ids from _itemIdsForDeletion. The failed ids are then reselected, so after a failed
    /// batch of three, all three are selected again, and after success the selection is empty.
    /// </summary>
    protected virtual async Task ReflectDeletion(List<Guid> notDeleted)
    {
        if (CollectionSelector != null)
        {
            if (notDeleted.Any())
            {
                await CollectionSelector.RefreshCollection();
            }
            else
            {
                await CollectionSelector.RefreshCollection(_itemIdsForDeletion);
            }
            CollectionSelector.SelectItems(notDeleted);
        }
    }

    /// <summary>
    /// Returns null when the prompt forbids deletion. A confirmed prompt deletes the current view
    /// model's Id, so a view model must be loaded.
    /// </summary>
    protected async Task<GenericResult> PerformSingleDelete(DeletePrompt deletePrompt)
    {
        GenericResult response = null;

        if (deletePrompt.CanDelete)
        {
            var result = await DialogHelper.PromptUserAsync(deletePrompt.Text);
            if (result)
            {
                // The user wants to complete the operation.
                response = await PerformDelete(ObjectViewModel.Id);
            }
            else
            {
                // The user chose to cancel the deletion, preserving their options.
                response = new GenericResult(StringResources.Message_UserCancelled);
            }
        }
        else
        {
            // The business object cannot be deleted because the business logic rules have been met.
            DialogHelper.DisplayDialog(StringResources.Header_UnableToDelete, deletePrompt.Text, DialogStyle.Alert);
        }
        return response;
    }

    /// <summary>
    /// The view model deletes its own model. On success _itemIdsForDeletion is reduced to this one
    /// id so ReflectDeletion refreshes with it, and an empty not-deleted list leaves nothing
    /// selected.
    /// </summary>
    protected async Task<GenericResult> PerformDelete(Guid id)
    {
        DeletionBusyIndicator.IsBusy = true;
        GenericResult response = await ObjectViewModel.DeleteModelAsync();

        if (response.Succeeded)
        {
            _itemIdsForDeletion.Clear();
            _itemIdsForDeletion.Add(id);
            await ReflectDeletion(new List<Guid>());
        }
        else
        {
            DialogHelper.DisplayDialog(StringResources.Header_DeletionError, StringResources.Message_DeletionError + " \n\n " + response.Error, DialogStyle.Alert);
        }

        DeletionBusyIndicator.IsBusy = false;
        return response;
    }
    #endregion

    #region Import

    /// <summary>
    /// Import is entirely up to DoImport, which does nothing in the base class.
    /// </summary>
    protected virtual void ImportButtonClick(object sender, RoutedEventArgs e)
    {
        DoImport();
    }
    #endregion

    #region Configure
    /// <summary>
    /// Reloads the current selection into a fresh view model. This method is async void, so callers
    /// cannot await the load.
    /// </summary>
    public async void ResetViewModel()
    {
        await DisplaySelectedItem();
    }

    /// <summary>
    /// Zero items disables delete and configure and clears the view model. One item loads it,
    /// except in the center display, which only clears the view model and enables delete. More than
    /// one item captures the ids for multi-delete, and delete stays enabled only if no id reports
    /// IsVersion3, so a selection of three with one such id disables it.
    /// </summary>
    protected virtual async void CollectionSelectorSelectionChanged(object sender, SelectionChangeEventArgs args)
    {
        int itemsSelected = CollectionSelector.GetSelection().Count;

        switch (itemsSelected)
        {
            case 0:
                {
                    OnModelChanging();
                    DeleteButton.IsEnabled = false;
                    ContentControl.ConfigureButtonTemplate?.SetValue(IsEnabledProperty, false);
                    _isMultiDeleteMode = false;
                    ObjectViewModel = default;
                    OnModelChanged();
                }
                break;

            case 1:
                {
                    // Multi-delete mode is switched off before loading, so UpdateCopyButton can
                    // enable copy again once the loaded model changes IsNewModel.
                    _isMultiDeleteMode = false;
                    ContentControl.ConfigureButtonTemplate?.SetValue(IsEnabledProperty, true);
                    if (DisplayType != DisplayLocationType.Center)
                    {
                        await DisplaySelectedItem();
                    }
                    else
                    {
                        OnModelChanging();
                        ObjectViewModel = default;
                        DeleteButton.IsEnabled = true;
                        OnModelChanged();
                    }
                }
                break;

            default:
                if (itemsSelected > 1)
                {
                    OnModelChanging();
                    _itemIdsForDeletion.Clear();
                    // The flag is set before the view model is cleared, so UpdateCopyButton
                    // disables copy when the setter's change reaches IsNewModel.
                    _isMultiDeleteMode = true;
                    _itemIdsForDeletion.AddRange(CollectionSelector.GetSelection());
                    ObjectViewModel = default;
                    OnModelChanged();
                    DeleteButton.IsEnabled = CollectionSelector.GetSelection().All(x => x.IsVersion3() != true);
                    ContentControl.ConfigureButtonTemplate?.SetValue(IsEnabledProperty, false);
                }
                break;
        }
    }

    /// <summary>
    /// Guid.Empty, which is what FirstOrDefault gives for an empty selection, does nothing. Each
    /// call creates a new view model and hooks ModelLoaded before RefreshVM loads by id. A failed
    /// load is only logged, so ModelChanged then depends on whether ModelLoaded fires.
    /// </summary>
    protected virtual async Task DisplaySelectedItem()
    {
        var selectedItem = CollectionSelector.GetSelection().FirstOrDefault();
        if (selectedItem != Guid.Empty)
        {
            OnModelChanging();
            ObjectViewModel = CreateViewModel(CollectionSelector.GetSelectedItem(), default);

            if (ObjectViewModel == null)
            {
                OnModelChanged();
                return;
            }

            ObjectViewModel.ModelLoaded += (o, e) =>
            {
                OnModelChanged();
            };

            var result = await ObjectViewModel.RefreshVM(selectedItem);
            if (result.Succeeded == false)
            {
                Logger.LogInformation("Unable to load item " + ObjectViewModel.Id + "\r\n" + result.Error);
            }
        }
    }

    /// <summary>
    /// A supplied model is wrapped as it is. Otherwise a new empty view model is created, which
    /// serves both the add path and the load path before RefreshVM fills it.
    /// </summary>
    protected virtual TObjectViewModel CreateViewModel(IWin911BusinessObject selected, TObject model = default)
    {
        if(model != null)
        {
            return Win911ViewModel<TObjectViewModel, TObject>.CreateFromModel(model);
        }

        return Win911ViewModel<TObjectViewModel, TObject>.CreateNew();
    }

    private async void ConfigureButtonClick(object sender, RoutedEventArgs e)
    {
        await DisplaySelectedItem();
    }

    #endregion

    /// <summary>
    /// The refreshing pair keeps IsRefreshing true only while the selector reloads, and the Add
    /// button follows it.
    /// </summary>
    protected virtual void CollectionSelectorItemsRefreshing(object sender, EventArgs e)
    {
        IsRefreshing = true;
    }

    protected virtual void CollectionSelectorItemsRefreshed(object sender, EventArgs e)
    {
        IsRefreshing = false;
        OnItemsRefreshed();
    }

    /// <summary>
    /// A null or empty text is replaced with the standard confirmation message, so Text is never
    /// empty.
    /// </summary>
    protected class DeletePrompt
    {
        public bool CanDelete { get; private set; }
        public string Text { get; private set; }

        public DeletePrompt(bool canDelete = true, string text = "")
        {
            CanDelete = canDelete;
            Text = string.IsNullOrEmpty(text) ? StringResources.Message_ConfirmDeletion : text;
        }
    }

    #endregion

    #region Collapseable resouls


    /// <summary>
    /// The collapse button can only collapse the editor; showing it again goes through the
    /// IsCollapsed setter.
    /// </summary>
    private void HandleCollapse(object sender, RoutedEventArgs e)
    {
        IsCollapsed = true;
    }

    #endregion

    #region Virtual Methods for derived classes

    /// <summary>
    /// Hook for derived editors that offer import, usually together with SupportsImport set to
    /// true.
    /// </summary>
    protected virtual void DoImport()
    {
    }
    #endregion

    #region IInvalidateWorkspaces Implementation

    public event EventHandler<InvalidatedWorkspacesEventArgs> WorkspacesInvalidated;

    /// <summary>
    /// Raises WorkspacesInvalidated with AffectedWorkspaces; the event is skipped when nothing is
    /// subscribed.
    /// </summary>
    public void OnWorkspacesInvalidated()
    {
        OnWorkspacesInvalidated(AffectedWorkspaces);
    }

    public void OnWorkspacesInvalidated(IEnumerable<string> invalidatedWorkspaces)
    {
        WorkspacesInvalidated?.Invoke(this, new InvalidatedWorkspacesEventArgs(invalidatedWorkspaces));
    }

    #endregion

    #region ICollectionEditor Implementation

    object ICollectionEditor.DataContext => DataContext;

    /// <summary>
    /// Recomputes the copy button after a save. Outside multi-delete mode, the selector is
    /// refreshed with an empty id list.
    /// </summary>
    public virtual async Task ItemSaved()
    {
        UpdateCopyButton();

        if (!_isMultiDeleteMode)
        {
            if (CollectionSelector != null)
            {
                await CollectionSelector.RefreshCollection(new List<Guid>());
            }
        }
    }

    public bool Contains(Guid itemId)
    {
        return CollectionSelector.Contains(itemId);
    }

    /// <summary>
    /// Returns false when the id is not in the selector or when selecting it throws; the exception
    /// is logged rather than rethrown.
    /// </summary>
    public bool TrySelectItem(Guid currentItemId)
    {
        if (Contains(currentItemId))
        {
            try
            {
                CollectionSelector.SelectItem(currentItemId);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }                
        }

        return false;
    }

    #endregion

    public delegate void UtilizationDelegate(List<Guid> utilizations);
}
