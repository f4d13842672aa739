using TELTATRA.BusinessCore.Helpers;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.ViewModels;
using TELTATRA.StringResourceCore.Resources;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.PresentationCore.Helpers;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// Generic abstract implementation of a collection selector control.
/// </summary>
public abstract class CollectionSelector<TCollectionViewModel, TCollection, TViewTemplate> : TemplateControl<TViewTemplate>, ICollectionSelector
    where TCollectionViewModel : class, IWin911CollectionViewModel<TCollection>
    where TCollection : IWin911BusinessObjectCollection
    where TViewTemplate : ICollectionSelectorTemplate, new()
{
    #region Constants

    /// <summary>
    /// A 5 second refresh threshold before the button can be clicked again.
    /// </summary>
    private readonly TimeSpan _refreshThreshold = new(0, 0, 5);

    #endregion

    #region Variables

    /// <summary>
    /// Keeps track of the last time the list was refreshed.
    /// </summary>
    private DateTime _lastFetchTime = DateTime.Now;

    #endregion

    #region Events

    /// <summary>
    /// An event fired when the selection changes.
    /// </summary>
    public event EventHandler<SelectionChangeEventArgs> SelectionChanged = (sender, args) =>
    {
        var grid = sender as SearchableRadGridView;
        var scrollTarget = grid?.SelectedItem;
        if (scrollTarget != null)
        {
            grid!.ScrollIntoView(scrollTarget);
        }
    };

    /// <summary>
    /// An event fired when items are refreshing.
    /// </summary>
    public event EventHandler ItemsRefreshing = (sender, args) => { };

    /// <summary>
    /// An event fired when items are refreshed.
    /// </summary>
    public event EventHandler ItemsRefreshed = (sender, args) => { };

    /// <summary>
    /// An event fired when the model has been loaded.
    /// </summary>
    public event EventHandler ModelLoaded = (sender, args) => { };

    #endregion

    #region Properties

    /// <summary>
    /// The interface for the selectors.
    /// </summary>
    public ISelector Selector => ContentControl.Selector;

    /// <summary>
    /// The search label.
    /// </summary>
    internal Telerik.Windows.Controls.Label SearchLabel => ContentControl.SearchLabelTemplate;

    /// <summary>
    /// The search box.
    /// </summary>
    public RadWatermarkTextBox SearchBox => ContentControl.SearchBoxTemplate;

    /// <summary>
    /// The storyboard for the excess refresh tooltip.
    /// </summary>
    internal System.Windows.Media.Animation.Storyboard ExcessRefreshTooltip => ContentControl.ExcessRefreshTooltipTemplate;

    /// <summary>
    /// Refresh toolTip.
    /// </summary>
    internal ToolTip RefreshToolTip => ContentControl.RefreshToolTipTemplate;

    /// <summary>
    /// Refresh button.
    /// </summary>
    internal Button RefreshButton => ContentControl.RefreshButtonTemplate;

    /// <summary>
    /// The navigation control busy indicator.
    /// </summary>
    internal RadBusyIndicator NavControlBusy => ContentControl.NavigationControlBusyTemplate;

    /// <summary>
    /// The view model.
    /// </summary>
    protected TCollectionViewModel ViewModel { get; } = Win911ViewModel<TCollectionViewModel, TCollection>.CreateNew();

    /// <summary>
    /// Check if the viewmodel is initialized.
    /// </summary>
    public bool IsViewModelInitialized => ViewModel != null && ViewModel.IsLoaded;

    /// <summary>
    /// The selection mode. Use View for strict read-only mode.
    /// </summary>
    public virtual CollectionSelectorMode SelectionMode
    {
        get => _selectionMode;
        set
        {
            if (!Enum.IsDefined(typeof(CollectionSelectorMode), value) || (_selectionMode == value))
            {
                return;
            }

            _selectionMode = value;
            UpdateSelectorSelectionMode();
        }
    }

    private CollectionSelectorMode _selectionMode = CollectionSelectorMode.MultipleSelect;

    /// <summary>
    /// Property for the navigation ui.
    /// </summary>
    public IChildDisplayProvider Navigation
    {
        get => ViewModel.Navigation;
        set => ViewModel.Navigation = value;
    }

    #endregion

    #region Constructor / Teardown

    /// <summary>
    /// The CollectionSelector constructor.
    /// </summary>
    protected CollectionSelector(bool autoRefreshWhenLoaded = true, bool selectFirstItemWhenLoaded = true)
    {
        ToolTipService.SetToolTip(RefreshButton, StringResources.Command_Refresh);

        SearchLabel.Content = StringResources.Label_SearchPrompt;

        Selector.SelectionChanged += SelectorSelectionChanged;
        RefreshButton.Click += async (o, e) =>
        {
            if (!ShouldRefresh())
            {
                return;
            }

            await RefreshAsync();
        };

        ViewModel.Refreshing += (sender, args) => OnItemsRefreshing();

        ViewModel.Refreshed += (sender, args) => OnItemsRefreshed();

        ViewModel.ModelLoaded += ModelLoadedHandler;

        if (autoRefreshWhenLoaded)
        {
            // The default is to trigger the viewmodel's refresh when the selector is loaded.
            Selector.Loaded += HandleSelectorLoaded;

            if (selectFirstItemWhenLoaded)
            {
                // By default, after the data has loaded in the selector, set it to the first item.
                Selector.DataLoaded += HandleSelectorDataLoaded;
            }
        }

        Selector.DataLoaded += (o, e) => OnItemsRefreshed();

        DataContext = ViewModel;
    }

    /// <summary>
    /// Refreshes the view model with the supplied collection of ids and adds them to the selection.
    /// </summary>
    public async System.Threading.Tasks.Task SetCollection(System.Collections.Generic.IEnumerable<Guid> ids)
    {
        UnselectAll();
        _lastFetchTime = DateTime.Now;
        await ViewModel.RefreshVM(ids);
    }

    /// <summary>
    /// Refresh command for the selector. Simply refreshes the selector's underlying viewmodel/model.
    /// </summary>
    public virtual async System.Threading.Tasks.Task RefreshCollection()
    {
        UnselectAll();
        _lastFetchTime = DateTime.Now;
        await ViewModel.RefreshVM();
    }

    /// <summary>
    /// Refresh command for the selector. Simply refreshes the selector's underlying viewmodel/model.
    /// </summary>
    public async System.Threading.Tasks.Task RefreshCollection(System.Collections.Generic.List<Guid> deletedIds)
    {
        if (ViewModel == null)
        {
            await RefreshCollection();
            return;
        }

        UnselectAll();
        var fetch = _lastFetchTime;
        _lastFetchTime = DateTime.Now;
        Logger.Log(LogType.Trace, 0, LogCategory.Win911CollectionSelector,
            $"{nameof(RefreshCollection)}, attempting to delete items: {string.Join(", ", deletedIds)} and last fetch time {fetch}");
        await ViewModel.RefreshVM(fetch, deletedIds);
    }

    /// <summary>
    /// Selects one item in the collection with the provided id.
    /// </summary>
    public void SelectItem(Guid id)
    {
        SelectItems(new System.Collections.Generic.List<Guid> { id });
    }

    /// <summary>
    /// Selects one or more items in the collection with the provided ids.
    /// </summary>
    public void SelectItems(System.Collections.Generic.IEnumerable<Guid> ids)
    {
        var selectedIds = ids == null
                              ? new Collection<Guid>()
                              : new Collection<Guid>(ids.ToArray());

        // If the data is still loading, we have to hook into the DataLoaded event to set the correct selection after everything is loaded
        if (ViewModel.IsBusy || Selector.IsBusy)
        {
            HookDataLoadedEventHandler(selectedIds);
            return;
        }

        UpdateSelectedItems(selectedIds);
    }

    /// <summary>
    /// Gets the ids of the currently selected items in the collection.
    /// </summary>
    public Collection<Guid> GetSelection()
    {
        return new Collection<Guid>(Selector.SelectedItems.OfType<IWin911BusinessObject>().Select(item => item.Id).ToList());
    }

    /// <summary>
    /// Get the selected item.
    /// </summary>
    public IWin911BusinessObject GetSelectedItem()
    {
        return (IWin911BusinessObject)Selector.SelectedItem;
    }

    /// <summary>
    /// Check if the provided item in this selector.
    /// </summary>
    public bool Contains(Guid id)
    {
        return Selector.ItemsSource.Cast<IWin911BusinessObject>().Any(o => o.Id.Equals(id));
    }

    /// <summary>
    /// When resources are loaded, attempt to invoke a refresh
    /// </summary>
    private void HandleSelectorLoaded(object sender, RoutedEventArgs e)
    {
        // In the case of reloading, we want to only do a refresh once
        Selector.Loaded -= HandleSelectorLoaded;
        DispatcherExtension.OnUI(new Action(async () => { await RefreshAsync(); }), true);
    }

    /// <summary>
    /// Whenever the selector is refreshed, set it to the first item if there is one available.
    /// </summary>
    private void HandleSelectorDataLoaded(object sender, EventArgs e)
    {
        // In the case of reloading, we want to only select the first item once.
        Selector.DataLoaded -= HandleSelectorDataLoaded;
        DispatcherExtension.OnUI(new Action(SelectFirstVisibleItem), true);
    }

    /// <summary>Pass the event shell to our instance method.</summary>
    private void SelectorSelectionChanged(object sender, SelectionChangeEventArgs e)
    {
        OnSelectionChanged(sender, e);
    }

    /// <summary>Raise the selection changed event unless in view mode.</summary>
    protected virtual void OnSelectionChanged(object sender, SelectionChangeEventArgs e)
    {
        if (SelectionMode != CollectionSelectorMode.View)
        {
            SelectionChanged(sender, e);
        }
    }

    /// <summary>
    /// Called when the view model begins refreshing.
    /// </summary>
    protected virtual void OnItemsRefreshing()
    {
        ItemsRefreshing(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called when the view model finishes refreshing.
    /// </summary>
    protected virtual void OnItemsRefreshed()
    {
        ItemsRefreshed(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called when the model has loaded.
    /// </summary>
    protected virtual void OnModelLoaded()
    {
        ModelLoaded(this, EventArgs.Empty);
    }

    /// <summary>
    /// Clear the selection.
    /// </summary>
    public void UnselectAll()
    {
        Selector.UnselectAll();
    }

    /// <summary>
    /// Refreshes the View Model for the collection selector.
    /// </summary>
    protected virtual async System.Threading.Tasks.Task RefreshAsync()
    {
        await RefreshCollection();
    }

    /// <summary>
    /// In the case of the data still loading, we hook into the DataLoaded event
    /// and perform the selection after everything has completed.
    /// </summary>
    private void HookDataLoadedEventHandler(System.Collections.Generic.ICollection<Guid> selectedIds)
    {
        EventHandler<EventArgs> dataLoadedHandler = null;
        dataLoadedHandler = (o, e) =>
        {
            Selector.DataLoaded -= dataLoadedHandler;

            try
            {
                UpdateSelectedItems(selectedIds);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, LogCategory.Win911CollectionSelector);
            }
        };
        Selector.DataLoaded += dataLoadedHandler;
    }

    /// <summary>
    /// Updates the selected items.
    /// </summary>
    private void UpdateSelectedItems(System.Collections.Generic.ICollection<Guid> ids)
    {
        if (SelectionMode == CollectionSelectorMode.View)
        {
            return;
        }

        if (SelectionMode == CollectionSelectorMode.Select)
        {
            var firstId = ids.FirstOrDefault();
            Selector.SelectedItem = Selector.Items.Cast<IWin911BusinessObject>().FirstOrDefault(item => item.Id == firstId);
        }
        else
        {
            var selectedItems = Selector.SelectedItems;
            foreach (var item in Selector.Items)
            {
                if (item is not IWin911BusinessObject businessObject)
                {
                    continue;
                }

                if (ids.Contains(businessObject.Id) && !selectedItems.Contains(item))
                {
                    selectedItems.Add(item);
                }
                else if (!ids.Contains(businessObject.Id) && selectedItems.Contains(item))
                {
                    selectedItems.Remove(item);
                }
            }
        }
    }

    /// <summary>
    /// Check if the collection should be refreshed from the view model.
    /// </summary>
    private bool ShouldRefresh()
    {
        var should = DateTime.Now - _lastFetchTime >= _refreshThreshold;
        if (should)
        {
            return true;
        }

        ExcessRefreshTooltip.Stop();
        ExcessRefreshTooltip.Begin();

        return false;
    }

    /// <summary>
    /// Select the first available item.
    /// </summary>
    private void SelectFirstVisibleItem()
    {
        if (!Selector.IsLoaded || Selector.Items is not { Count: > 0 })
        {
            return;
        }

        Selector.SelectedItem = Selector.Items[0];
    }

    /// <summary>
    /// When the model is loaded, set the items source and signal subscribers.
    /// </summary>
    private void ModelLoadedHandler(object o, EventArgs e)
    {
        Selector.ItemsSource = (System.Collections.IEnumerable)ViewModel.Model;
        OnModelLoaded();
    }

    /// <summary>
    /// Sub-class should update their selector's selection mode.
    /// </summary>
    protected abstract void UpdateSelectorSelectionMode();

    #endregion
}
