/*
 * Base class for view models that edit a business object and keep a combined list of its
 * validation failures. Each tracked model reports changes in its object tree through
 * BrokenRulesChanged, and those reports are cached per model and per invalid object. The cache
 * feeds BrokenRules and IsValid, and property-change notifications are marshalled to the
 * dispatcher. Save, delete, refresh and cancel are wrapped with events, logging and error dialogs.
 * ExecuteBusyAsync keeps IsUiBusy set while any of its calls is still pending. Instances come from
 * CreateNew or CreateFromModel, which run composition before the model is assigned.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Xaml;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.PresentationCore.DTOs;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.StringResourceCore.Resources;
using Guid = System.Guid;

namespace TELTATRA.PresentationCore.ViewModels;

/// <summary>
/// TViewModel is the concrete derived type. CreateNew builds it with Activator, so at runtime it
/// needs a public parameterless constructor.
/// </summary>
public abstract class Win911ViewModel<TViewModel, TObject> :
    ViewModel<TObject>,
    IWin911ViewModel<TObject>
    where TViewModel : IWin911ViewModel<TObject>
{
    /// <summary>
    /// Computed once per closed generic type, when that type is initialized. A later change to
    /// StringResources.Culture does not update FlowDirection.
    /// </summary>
    private static readonly bool _isRightToLeft = IsRightToLeft(StringResources.Culture);

    public FlowDirection FlowDirection
    {
        get { return _isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight; }
    }

    /// <summary>
    /// Walks up from a specific culture to its neutral parent and compares that name with a fixed
    /// set of right-to-left languages. For example "ar-SA" climbs to "ar" and returns true, "en-US"
    /// climbs to "en" and returns false, and a null culture returns false.
    /// </summary>
    private static bool IsRightToLeft(CultureInfo cultureInfo)
    {
        if (cultureInfo == null)
            return false;

        // The loop stops at a neutral culture, at a culture with no parent, or at the invariant
        // culture, whose name is empty.
        while (!cultureInfo.IsNeutralCulture && cultureInfo.Parent != null && !string.IsNullOrEmpty(cultureInfo.Name))
        {
            cultureInfo = cultureInfo.Parent;
        }

        var name = cultureInfo.Name;
        return name == "ar" || name == "dv" || name == "fa" || name == "he" ||
               name == "prs" || name == "ps" || name == "syr" || name == "ug" || name == "ur";
    }

    public string Command_Save => StringResources.Command_Save;
    public string Command_Delete => StringResources.Command_Delete;
    public string Command_Add => StringResources.Command_Add;
    public string Command_Discard => StringResources.Command_Discard;
    public string Command_Cancel => StringResources.Command_Cancel;
    public string Command_Import => StringResources.Command_Import;
    public string Command_Create => StringResources.Command_Create;
    public string Command_Edit_Copy => StringResources.Command_Edit_Copy;
    public string Command_Edit => StringResources.Command_Edit;
    public string Command_EditMode => StringResources.Command_EditMode;
    public string Command_CheckFiltering => StringResources.Command_CheckFiltering;
    public string Message_RecordsLoading => StringResources.Message_RecordsLoading;
    public string Message_Working => StringResources.Message_Working;
    public string Message_LoadingLicense => StringResources.Message_LoadingLicense;
    public string Message_LoadingUtilizers => StringResources.Message_LoadingUtilizers;
    public string Message_Loading => StringResources.Message_Loading;
    public string Message_Deleting => StringResources.Message_Deleting;
    /// <summary>
    /// Keeps the exact delegate subscribed for each model, so UntrackModelBrokenRules can
    /// unsubscribe that same instance. Its keys also decide which models RebuildAllBrokenRules and
    /// the suppress/resume methods touch.
    /// </summary>
    protected readonly Dictionary<IGetAllBrokenRules, EventHandler<BrokenRulesChangedArgs>> _trackingModels = new();
    /// <summary>
    /// Outer key is a tracked model, inner key is an invalid object in that model's tree, and the
    /// value is that object's rule descriptions. Valid objects have no inner entry.
    /// </summary>
    protected readonly ConcurrentDictionary<IGetAllBrokenRules, Dictionary<IBusinessObject, List<BrokenRuleDescription>>> _modelBrokenRules = new();
    /// <summary>
    /// Holds one id per ExecuteBusyAsync call still running, so overlapping calls share a single
    /// busy flag.
    /// </summary>
    private readonly List<Guid> _pendingOperations = new();
    private bool _isUiNotifiedForBrokenRulesChanges;
    private bool _isModelBrokenRulesTracked = false;
    /// <summary>
    /// Read by HandleCheckRulesForNewItem to decide whether new items get all their rules run when
    /// they start being tracked or are added to the tree.
    /// </summary>
    public virtual bool AreBusinessRulesExecutedWhenNew { get; set; } = true;
    /// <summary>
    /// Builds a new flattened list on every read. For example, one model with two invalid objects
    /// holding 1 and 3 rules gives 4 entries.
    /// </summary>
    public virtual List<BrokenRuleDescription> BrokenRules => _modelBrokenRules.SelectMany(model => model.Value.SelectMany(owner => owner.Value)).ToList();
    /// <summary>
    /// While false, NotifyBrokenRulesChanged raises nothing, although the cache is still updated.
    /// </summary>
    public virtual bool IsUiNotifiedForBrokenRulesChanges
    {
        get { return _isUiNotifiedForBrokenRulesChanges; }
        set
        {
            if (_isUiNotifiedForBrokenRulesChanges == value)
                return;

            _isUiNotifiedForBrokenRulesChanges = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Setting this subscribes or unsubscribes the current Model. If Model does not implement
    /// IGetAllBrokenRules, the cast yields null and both calls return at once.
    /// </summary>
    public bool IsModelBrokenRulesTracked
    {
        get { return _isModelBrokenRulesTracked; }
        set
        {
            if (_isModelBrokenRulesTracked == value)
                return;

            _isModelBrokenRulesTracked = value;
            OnPropertyChanged();

            if (!_isModelBrokenRulesTracked)
                UntrackModelBrokenRules(Model as IGetAllBrokenRules);
            else
                TrackModelBrokenRules(Model as IGetAllBrokenRules);
        }
    }

    /// <summary>
    /// Only stops each tracked model from propagating changes. The cached rules stay as they are
    /// until ResumeTrackingBrokenRules rebuilds them.
    /// </summary>
    public virtual void SuppressTrackingBrokenRules()
    {
        foreach (var trackingModel in _trackingModels)
        {
            trackingModel.Key.AreBrokenRulesPropagated = false;
        }
    }

    public virtual void ResumeTrackingBrokenRules()
    {
        foreach (var trackingModel in _trackingModels)
        {
            trackingModel.Key.AreBrokenRulesPropagated = true;
        }

        // Rebuilt from scratch because changes made while propagation was off were never reported
        // to the cache.
        RebuildAllBrokenRules(notifyChange: true);
    }

    /// <summary>
    /// Dispatcher.Invoke runs the two notifications synchronously on the dispatcher thread,
    /// whichever thread reported the change.
    /// </summary>
    public virtual void NotifyBrokenRulesChanged()
    {
        if (!IsUiNotifiedForBrokenRulesChanges) return;

        Dispatcher.Invoke(() =>
        {
            OnPropertyChanged(nameof(BrokenRules));
            // IsValid is raised with BrokenRules because its getter depends on BrokenRules.Count.
            OnPropertyChanged(nameof(IsValid));
        });
    }
    protected virtual void UntrackModelBrokenRules(IGetAllBrokenRules model)
    {
        // Returns early for null or for a model that is not tracked. TryGetValue runs first so the
        // stored handler is available after the entry is removed.
        if (model == null || !_trackingModels.TryGetValue(model, out var eventHandler) || !_trackingModels.Remove(model))
            return;

        // Turns propagation off, detaches the handler, drops the cached rules and then notifies,
        // so BrokenRules no longer includes this model.
        model.AreBrokenRulesPropagated = false;
        model.BrokenRulesChanged -= eventHandler;
        _modelBrokenRules.TryRemove(model, out _);

        NotifyBrokenRulesChanged();
    }

    protected virtual void TrackModelBrokenRules(IGetAllBrokenRules model)
    {
        // A model already tracked is ignored, so subscribing twice cannot happen.
        if (model == null || _trackingModels.ContainsKey(model))
            return;

        // The lambda captures the root model, so every change is filed under the tracked root
        // rather than under the event sender.
        EventHandler<BrokenRulesChangedArgs> eh = (sender, e) => HandleModelBrokenRulesChanged(model, e);
        _trackingModels.Add(model, eh);
        model.BrokenRulesChanged += eh;
        model.AreBrokenRulesPropagated = true;

        // Takes an initial snapshot of the invalid objects. Rules run by
        // HandleCheckRulesForNewItem then report back through the handler just attached.
        RebuildModelBrokenRules(model, notifyChange: true);
        HandleCheckRulesForNewItem(model);
    }

    /// <summary>
    /// Change types other than the three listed only cause a notification, with no change to the
    /// cache.
    /// </summary>
    protected virtual void HandleModelBrokenRulesChanged(IGetAllBrokenRules model, BrokenRulesChangedArgs e)
    {
        switch (e.ChangeType)
        {
            case ObjectTreeChangeType.BrokenRulesUpdated:
                // An item that is not an IWin911BusinessBase becomes null and is ignored by the
                // handler.
                HandleItemBrokenRulesUpdated(model, e.Item as IWin911BusinessBase);
                break;
            case ObjectTreeChangeType.AddedToModelTree:
                HandleItemAddedToModelTree(model, e.Item);
                break;
            case ObjectTreeChangeType.RemovedFromModelTree:
                HandleItemRemovedFromModelTree(model, e.Item);
                break;
        }
        NotifyBrokenRulesChanged();
    }

    protected virtual void HandleItemBrokenRulesUpdated(IGetAllBrokenRules model, IWin911BusinessBase item)
    {
        if (item == null) return;

        var modelBrokenRules = GetModelBrokenRules(model);
        // A self-valid item loses its entry. Otherwise its description list is replaced as a
        // whole, not merged.
        if (item.IsSelfValid)
        {
            modelBrokenRules.Remove(item);
            return;
        }

        modelBrokenRules[item] = GetBrokenRulesDescriptions(item);
    }

    /// <summary>
    /// Removes every object of the removed subtree, valid or not. Removing a key that is absent
    /// does nothing.
    /// </summary>
    protected virtual void HandleItemRemovedFromModelTree(IGetAllBrokenRules model, IGetAllBrokenRules item)
    {
        var items = item.GetObjectTree();
        var modelBrokenRules = GetModelBrokenRules(model);
        foreach (var objectTreeItem in items)
        {
            modelBrokenRules.Remove(objectTreeItem);
        }
    }
    protected virtual void HandleItemAddedToModelTree(IGetAllBrokenRules model, IGetAllBrokenRules item)
    {
        // Only the invalid objects of the added subtree are cached. The subtree root then gets the
        // new-item rule check.
        var items = item.GetInvalidObjectTree();
        if (items.Any())
        {
            var modelBrokenRules = GetModelBrokenRules(model);
            foreach (var invalidObjectTreeItem in items)
            {
                modelBrokenRules[invalidObjectTreeItem] = GetBrokenRulesDescriptions(invalidObjectTreeItem);
            }
        }

        HandleCheckRulesForNewItem(item);
    }

    /// <summary>
    /// Called for a model root when tracking starts and for each added subtree root. Rule failures
    /// found here come back as BrokenRulesUpdated events.
    /// </summary>
    protected virtual void HandleCheckRulesForNewItem(IGetAllBrokenRules item)
    {
        if (item.IsNew && AreBusinessRulesExecutedWhenNew)
        {
            // execute business rules for properties when new items are added
            // because it is not sure that there is a property change triggered
            item.CheckAllRules();
        }
    }

    /// <summary>
    /// Clears the cache for all models, rebuilds each tracked model without notifying, then raises
    /// at most one notification.
    /// </summary>
    protected virtual void RebuildAllBrokenRules(bool notifyChange)
    {
        _modelBrokenRules.Clear();

        foreach (var trackingModel in _trackingModels)
        {
            RebuildModelBrokenRules(trackingModel.Key, notifyChange: false);
        }

        if (notifyChange)
            NotifyBrokenRulesChanged();
    }

    /// <summary>
    /// Replaces this model's whole entry with the current invalid objects, so stale objects from
    /// earlier snapshots disappear.
    /// </summary>
    protected virtual void RebuildModelBrokenRules(IGetAllBrokenRules model, bool notifyChange)
    {
        var invalidObjects = model.GetInvalidObjectTree();
        var modelBrokenRules = GetModelBrokenRules(model);
        modelBrokenRules.Clear();

        // first get all invalid objects
        // and get former broken rules and build recent broken rules from them
        foreach (var invalidObject in invalidObjects)
        {
            modelBrokenRules.Add(invalidObject, GetBrokenRulesDescriptions(invalidObject));
        }

        if (notifyChange)
            NotifyBrokenRulesChanged();
    }

    /// <summary>
    /// Creates an empty inner dictionary the first time a model is seen. The static lambda captures
    /// nothing.
    /// </summary>
    protected virtual Dictionary<IBusinessObject, List<BrokenRuleDescription>> GetModelBrokenRules(IGetAllBrokenRules model)
    {
        return _modelBrokenRules.GetOrAdd(model, static _ => new Dictionary<IBusinessObject, List<BrokenRuleDescription>>());
    }
    /// <summary>
    /// Wraps each broken rule in a BrokenRuleDescription. An item with no broken rules gives an
    /// empty list.
    /// </summary>
    protected virtual List<BrokenRuleDescription> GetBrokenRulesDescriptions(IGetAllBrokenRules item)
    {
        return item.GetBrokenRules().Select(brokenRule => new BrokenRuleDescription(brokenRule)).ToList();
    }
    /// <summary>
    /// Called from OnModelChanged. When tracking is off, replacing Model subscribes nothing. The
    /// old model is released before the new one is tracked.
    /// </summary>
    protected virtual void TrackModelBrokenRules(IGetAllBrokenRules oldModel, IGetAllBrokenRules newModel)
    {
        if (!IsModelBrokenRulesTracked)
            return;

        UntrackModelBrokenRules(oldModel);

        TrackModelBrokenRules(newModel);
    }

    public virtual bool IsLoaded { get; protected set; }

    private string _defaultDisplayName;
    /// <summary>
    /// DisplayName follows the default only while it still equals the old default. For example,
    /// with default "Item" and DisplayName "Item", setting "Order" changes both. If DisplayName had
    /// been set to "Order 12", it stays unchanged. Both start as null, so the first default is
    /// copied.
    /// </summary>
    public string DefaultDisplayName
    {
        get { return _defaultDisplayName; }
        set
        {
            if (_defaultDisplayName != value)
            {
                if (DisplayName == _defaultDisplayName)
                    DisplayName = value;

                _defaultDisplayName = value;
            }
        }
    }

    private string _displayName;
    public virtual string DisplayName
    {
        get { return _displayName; }
        protected set
        {
            if (_displayName != value)
            {
                _displayName = value;
                OnPropertyChanged();
            }
        }
    }

    public int MaxWidth => 984;
    public int MinWidth => 380;

    public Exception Error { get; set; }
    public IChildDisplayProvider Navigation { get; set; }

    private bool _isUiBusy;
    public bool IsUiBusy
    {
        get { return _isUiBusy; }
        set
        {
            // The callback clears UiBusyText whenever busy turns off, so the next busy period does
            // not show an old message.
            SetProperty(ref _isUiBusy, value, (oldValue, newValue) =>
            {
                if (!newValue)
                    UiBusyText = string.Empty;
            });
        }
    }

    private string _uiBusyText;
    public string UiBusyText
    {
        get { return _uiBusyText; }
        set
        {
            SetProperty(ref _uiBusyText, value);
        }
    }

    /// <summary>
    /// CallerMemberName lets setters call OnPropertyChanged() with no argument and still raise
    /// their own property name.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        base.OnPropertyChanged(propertyName);
    }

    protected override void OnModelChanged(TObject oldValue, TObject newValue)
    {
        // Tracking is switched before the base class handles the change, and ModelChanged is
        // raised last.
        TrackModelBrokenRules((oldValue as IGetAllBrokenRules), (newValue as IGetAllBrokenRules));
        base.OnModelChanged(oldValue, newValue);
        ModelChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler<EventArgs> Refreshing;

    public event EventHandler<EventArgs> Refreshed;
    public event EventHandler<EventArgs> ContentSaving;
    public event EventHandler<SavedEventArgs> ContentSaved;
    public event EventHandler<EventArgs> ModelLoaded;
    public event EventHandler ModelChanged;

    public override async void SaveAsync(object sender, ExecuteEventArgs e)
    {
        await SaveModelAsync(replaceModel: true);
    }

    /// <summary>
    /// Exceptions from ContentSaving handlers or from the save are logged and stored in Error
    /// rather than thrown. ContentSaved is raised on both success and failure. The result's Error
    /// is an empty string on success, otherwise the exception message.
    /// </summary>
    public virtual async Task<GenericResult> SaveModelAsync(bool replaceModel = true)
    {
        Logger.LogTrace(00, 903);
        var saved = false;
        Error = null;
        try
        {
            ContentSaving?.Invoke(this, EventArgs.Empty);
            await ExecuteSaveAsync(replaceModel);
            saved = true;
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, 0, 903);
            Error = ex;
        }

        ContentSaved?.Invoke(this, new SavedEventArgs(Model, Error, null));
        return new GenericResult(saved) { Error = saved ? String.Empty : Error?.Message };
    }

    public virtual async Task<GenericResult> DeleteModelAsync()
    {
        // Returns a failed result with a message, without saving, when the model is not editable
        // or CanDelete is false.
        if (Model is not IWin911BusinessBase model)
            return new GenericResult(StringResources.Message_ObjectIsNotEditable);

        if (!CanDelete)
            return new GenericResult(StringResources.Message_ObjectCanNotBeDeleted);
        // The model is marked deleted first, so the following save performs the delete.
        model.MarkDeleted();

        return await SaveModelAsync();
    }

    /// <summary>
    /// Overrides can replace how saving is done. SaveModelAsync supplies the events and error
    /// handling around whatever runs here.
    /// </summary>
    protected virtual async Task ExecuteSaveAsync(bool replaceModel = true)
    {
        Logger.LogTrace(00, 903);
        await base.SaveAsync();
    }

    protected override async Task<TObject> RefreshAsync<TF>(Func<Task<TObject>> factory)
    {
        // Refreshing is raised before loading. The finally block raises Refreshed whether loading
        // succeeds or fails, so IsLoaded also becomes true after a failed load.
        OnRefreshing();

        try
        {
            var result = await base.RefreshAsync<TF>(factory);
            await InitializeViewModelAsync(cancelChanges: false);
            return result;
        }
        catch (Exception e)
        {
            DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, StringResources.Error_GenericUIError + "\n\n" + e.Message);
            Logger.LogException(e, 0, "Unable to refresh object " + this.GetType().AssemblyQualifiedName);
            // The exception is rethrown after the dialog and log, so callers still see the
            // failure.
            throw;
        }
        finally
        {
            OnRefreshed();
        }
    }
    /// <summary>
    /// This method is async void, so exceptions are stored in Error instead of reaching the caller.
    /// </summary>
    protected override async void DoCancel()
    {
        try
        {
            base.DoCancel();
            await InitializeViewModelAsync(cancelChanges: true);
            OnRefreshed();
        }
        catch (Exception ex)
        {
            Error = ex;
        }
    }

    /// <summary>
    /// Hook run after refresh, cancel and RefreshVM(model), so derived classes can build dependent
    /// state from the current Model.
    /// </summary>
    protected virtual Task InitializeViewModelAsync(bool cancelChanges)
    {
        // default implementation is empty
        return Task.CompletedTask;
    }

    protected virtual void OnRefreshing()
    {
        try
        {
            // Exceptions thrown by Refreshing handlers are logged and swallowed, so they cannot
            // stop the refresh.
            Refreshing?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception e)
        {
            Logger.LogException(e, 0, 903);
        }
    }

    protected virtual void OnRefreshed()
    {
        try
        {
            // IsLoaded is set before the events, so handlers see the loaded state. IsVersion3 is
            // re-raised because it depends on the Id of the new Model.
            IsLoaded = true;
            ModelLoaded?.Invoke(this, EventArgs.Empty);
            Refreshed?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(IsVersion3));
        }
        catch (Exception e)
        {
            Logger.LogException(e, 0, 903);
            DialogHelper.DisplayDialog(StringResources.Error_LoadingRecord, string.Format(StringResources.Message_ErrorRefreshingViewModel, e.Message));
        }
    }

    //For the object creation process.
    public static TViewModel CreateNew()
    {
        // Composition runs before the instance is returned. Any failure, including a missing
        // parameterless constructor, is logged and default(TViewModel) is returned.
        try
        {
            TViewModel newViewModel = Activator.CreateInstance<TViewModel>();
            newViewModel.ExecuteComposition();
            return newViewModel;
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, 3, 903,
                string.Format(StringResources.Error_ViewModelError, typeof(TViewModel).Name));
        }

        return default(TViewModel);
    }

    public static TViewModel CreateFromModel(TObject model)
    {
        TViewModel vm = CreateNew();
        // The returned task is not awaited. Model is assigned synchronously before RefreshVM's
        // first await, and initialization may finish after this method returns.
        vm?.RefreshVM(model);
        return vm;
    }

    public abstract Task<GenericResult> RefreshVM();

    /// <summary>
    /// Assigning Model goes through OnModelChanged, which swaps broken-rule tracking. Exceptions
    /// become a failed GenericResult instead of being thrown.
    /// </summary>
    public virtual async Task<GenericResult> RefreshVM(TObject model)
    {
        try
        {
            IsLoaded = false;

            ManageObjectLifetime = false;
            Model = model;
            await InitializeViewModelAsync(cancelChanges: false);
            OnRefreshed();

            return new GenericResult(true);
        }
        catch (Exception e)
        {
            Logger.LogException(e, 0, 903);
            return new GenericResult(e);
        }
    }

    TObject IWin911ViewModel<TObject>.Model => Model;

    object IWin911ViewModel.Model => Model;

    bool IWin911ViewModel.IsBusy => IsBusy;

    /// <summary>
    /// Guid.Empty when Model is null or is not an IWin911BusinessObject.
    /// </summary>
    public Guid Id => (Model as IWin911BusinessObject)?.Id ?? Guid.Empty;

    public bool IsVersion3 => Id.IsVersion3();

    public virtual bool IsModelBusy => false;

    /// <summary>
    /// True if either the view model or a model that implements ITrackStatus reports itself dirty.
    /// </summary>
    public bool HasChanges
    {
        get
        {
            return IsDirty || ((Model as ITrackStatus)?.IsDirty ?? false);
        }
    }

    public virtual bool IsNew
    {
        get
        {
            return Model is ITrackStatus trackStatus && trackStatus.IsNew;
        }
    }

    public override bool IsValid
    {
        // Combines the base validity with the tracked rules. With tracking off the cache holds
        // nothing, so only the base decides.
        get { return base.IsValid && BrokenRules.Count == 0; }
        protected set { base.IsValid = value; }
    }

    /// <summary>
    /// Derived classes resolve their parts in ComposeParts, then OnCompositionCompleted runs.
    /// Failures are logged and swallowed, so CreateNew still returns the instance.
    /// </summary>
    public void ExecuteComposition()
    {
        try
        {
            // resolve imports in derived class
            ComposeParts(CompositionProvider.Composer);
            OnCompositionCompleted();
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, 0, 903);
        }
    }

    public virtual void ComposeParts(ICompose compositionHost)
    {
        // do nothing in default implementation
    }
    protected virtual void OnCompositionCompleted()
    {
        // do nothing in default implementation
    }


    protected delegate void HandlePropertyChanged<in TP>(TP oldValue, TP newValue);

    /// <summary>
    /// Uses the default equality comparer. onChanged runs after the field is updated and before
    /// notification, and the method returns whether anything changed. Setting IsUiBusy from true to
    /// false stores false, clears UiBusyText, then raises IsUiBusy.
    /// </summary>
    protected bool SetProperty<TP>(ref TP backingStore, TP value, HandlePropertyChanged<TP> onChanged = null, [CallerMemberName] string propertyName = "")
    {
        if (EqualityComparer<TP>.Default.Equals(backingStore, value))
            return false;

        var oldValue = backingStore;
        backingStore = value;
        onChanged?.Invoke(oldValue, value);
        OnPropertyChanged(propertyName);

        return true;
    }

    protected Win911ViewModel()
    {
        // Lifetime management is turned off for every instance. RefreshVM sets it off again before
        // assigning a model.
        ManageObjectLifetime = false;
    }

    protected void DisplayDialog(string header, string bodyText, DialogStyle dialogStyle = DialogStyle.Alert, EventHandler<WindowClosedEventArgs> callback = null)
    {
        DialogHelper.DisplayDialog(header, bodyText, dialogStyle, callback);
    }

    protected async Task<TR> ExecuteBusyOnBackgroundAsync<TR>(Func<TR> function, bool unsuccessfulCallDisplayError = false, string errorMessage = null)
        where TR : GenericResult, new()
    {
        // The synchronous function is wrapped in a completed task, so the overload below runs it
        // on the thread pool.
        return await ExecuteBusyOnBackgroundAsync(() => Task.FromResult(function.Invoke()), unsuccessfulCallDisplayError: unsuccessfulCallDisplayError, errorMessage: errorMessage);
    }

    protected async Task<TR> ExecuteBusyOnBackgroundAsync<TR>(Func<Task<TR>> function, bool unsuccessfulCallDisplayError = false, string errorMessage = null)
        where TR : GenericResult, new()
    {
        // Task.Run moves the work off the calling thread. The busy state and error handling come
        // from ExecuteBusyAsync.
        return await ExecuteBusyAsync<TR>(async () => await Task.Run(function), unsuccessfulCallDisplayError: unsuccessfulCallDisplayError, errorMessage: errorMessage);
    }

    /// <summary>
    /// Sets busy and records an operation id. A failed result, or an exception turned into a new TR
    /// with a generic message, can optionally show a dialog. Busy clears only when no ids remain:
    /// if calls A and B overlap and A ends first, the UI stays busy until B ends.
    /// </summary>
    protected async Task<TR> ExecuteBusyAsync<TR>(Func<Task<TR>> function, bool unsuccessfulCallDisplayError = false, string errorMessage = null)
        where TR : GenericResult, new()
    {
        IsUiBusy = true;
        Guid operationId = Guid.NewGuid();
        _pendingOperations.Add(operationId);

        try
        {
            TR result = await function.Invoke();
            if (!result.Succeeded && unsuccessfulCallDisplayError)
            {
                // When errorMessage is given, it is placed above the result's own error, separated
                // by a blank line.
                DisplayDialog(StringResources.Label_TELTATRA,
                    errorMessage == null ? result.Error : errorMessage + "\n\n" + result.Error);
            }
            return result;
        }
        catch (Exception ex)
        {
            var newErrorMessage = errorMessage == null ? StringResources.Error_GenericUIError :
                errorMessage + "\n\n" + StringResources.Error_GenericUIError;

            Logger.LogException(ex, 0, 903, newErrorMessage);

            TR res = new TR();
            res.Succeeded = false;
            res.Error = newErrorMessage;
            if (unsuccessfulCallDisplayError)
            {
                DisplayDialog(StringResources.Label_TELTATRA,
                    newErrorMessage, DialogStyle.Error);
            }

            return res;
        }
        finally
        {
            _pendingOperations.Remove(operationId);

            if (!_pendingOperations.Any())
                IsUiBusy = false;
        }
    }
}
