// Stand-in for Telerik UI for WPF (not served here): combo box, list box and navigation view on their WPF counterparts,
// and the selection change arguments of Telerik's selectors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public class SelectionChangeEventArgs : EventArgs
    {
        public SelectionChangeEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    /// <summary>A combo box that also keeps the list of selected items.</summary>
    public class RadComboBox : ComboBox
    {
        private readonly ObservableCollection<object> _selectedItems = new ObservableCollection<object>();

        public IList SelectedItems => _selectedItems;

        public void UnselectAll()
        {
            _selectedItems.Clear();
            SelectedItem = null;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            foreach (var item in e.RemovedItems)
            {
                _selectedItems.Remove(item);
            }
            foreach (var item in e.AddedItems)
            {
                if (!_selectedItems.Contains(item))
                {
                    _selectedItems.Add(item);
                }
            }
            base.OnSelectionChanged(e);
        }
    }

    public class RadListBox : ListBox
    {
    }

    public class RadNavigationView : Selector
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(RadNavigationView), new PropertyMetadata(null));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadNavigationViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadNavigationViewItem;
    }

    public class RadNavigationViewItem : ListBoxItem
    {
        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent(nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadNavigationViewItem));

        public event RoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        /// <summary>False keeps the item from being selected; clicking it only raises Click.</summary>
        public bool IsSelectable { get; set; } = true;

        public bool IsExpanded { get; set; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            if (IsSelectable)
            {
                base.OnMouseLeftButtonDown(e);
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
