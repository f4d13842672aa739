using Telerik.Windows.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// Wraps a RadComboBox to satisfy the ISelector interface.
/// </summary>
public class ComboBoxSelector : RadComboBox, ISelector
{
    #region Events

    /// <summary>
    /// Selection changed event.
    /// </summary>
    public new event EventHandler<SelectionChangeEventArgs> SelectionChanged;

    /// <summary>
    /// Data loaded event.
    /// </summary>
    public event EventHandler<EventArgs> DataLoaded;

    #endregion

    #region Properties

    /// <summary>
    /// A bit of a misnomer, but it's provided for consistency with other control props of the same name.
    /// </summary>
    public bool IsBusy => false;

    IList ISelector.Items => base.Items;

    #endregion

    #region Methods

    /// interface impl
    IEnumerable ISelector.ItemsSource
    {
        get => base.ItemsSource;
        set => base.ItemsSource = value;
    }

    /// <summary>
    /// When the items source is set, it means the data has been loaded, and can possibly be refreshed.
    /// </summary>
    protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
    {
        base.OnItemsSourceChanged(oldValue, newValue);
        DataLoaded?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Fire the SelectionChanged event
    /// </summary>
    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);

        var addedList = e.AddedItems.Cast<object>().ToList();
        var removedList = e.RemovedItems.Cast<object>().ToList();

        SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(addedList, removedList));
    }

    /// interface impl
    event RoutedEventHandler ISelector.Loaded
    {
        add { Loaded += value; }
        remove { Loaded -= value; }
    }

    /// interface impl
    bool ISelector.IsLoaded => IsLoaded;

    /// interface impl
    IList ISelector.SelectedItems => SelectedItems;

    /// interface impl
    object ISelector.SelectedItem
    {
        get => SelectedItem;
        set => SelectedItem = value;
    }

    /// interface impl
    void ISelector.UnselectAll()
    {
        UnselectAll();
    }

    #endregion
}
