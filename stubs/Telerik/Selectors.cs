// Stand-in for Telerik UI for WPF (not served here): combo box, list box and navigation view on their WPF counterparts,
// and the selection change arguments of Telerik's selectors. The navigation view draws itself in plain WPF: the items
// (nested ones under their parent) in a column, its Content beside them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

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

    /// <summary>The menu items in a column on the left, nested items under their parent, and the Content beside them.</summary>
    public class RadNavigationView : Selector
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(RadNavigationView), new PropertyMetadata(null));

        private static readonly ControlTemplate ViewTemplate = CreateTemplate();

        private RadNavigationViewItem _selectedContainer;

        public RadNavigationView()
        {
            Template = ViewTemplate;
        }

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        protected override DependencyObject GetContainerForItemOverride() => new RadNavigationViewItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadNavigationViewItem;

        /// <summary>Selects the item of a container at any depth and raises SelectionChanged.</summary>
        internal void SelectContainer(RadNavigationViewItem container)
        {
            if (container == _selectedContainer)
            {
                return;
            }

            var removed = new List<object>();
            if (_selectedContainer != null)
            {
                removed.Add(ItemOf(_selectedContainer));
                _selectedContainer.ClearValue(BackgroundProperty);
            }

            _selectedContainer = container;
            container.SetResourceReference(BackgroundProperty, SystemColors.HighlightBrushKey);
            RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, removed, new List<object> { ItemOf(container) }));
        }

        private static object ItemOf(RadNavigationViewItem container) =>
            ItemsControlFromItemContainer(container)?.ItemContainerGenerator.ItemFromContainer(container) ?? container;

        private static ControlTemplate CreateTemplate()
        {
            var items = new FrameworkElementFactory(typeof(ScrollViewer));
            items.SetValue(DockPanel.DockProperty, Dock.Left);
            items.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            items.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));

            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(items);
            root.AppendChild(content);
            return new ControlTemplate(typeof(RadNavigationView)) { VisualTree = root };
        }
    }

    /// <summary>A menu entry: its own item above its ItemsSource, which shows while IsExpanded.</summary>
    public class RadNavigationViewItem : ListBoxItem
    {
        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent(nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadNavigationViewItem));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(RadNavigationViewItem), new PropertyMetadata(null));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(RadNavigationViewItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register(nameof(IsSelectable), typeof(bool), typeof(RadNavigationViewItem), new PropertyMetadata(true));

        private static readonly ControlTemplate ItemTemplate = CreateTemplate();

        public RadNavigationViewItem()
        {
            Template = ItemTemplate;
        }

        public event RoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>False keeps the item from being selected; clicking it only raises Click.</summary>
        public bool IsSelectable
        {
            get => (bool)GetValue(IsSelectableProperty);
            set => SetValue(IsSelectableProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>A click raises Click, opens or closes the nested items and selects a selectable item.</summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            IsExpanded = !IsExpanded;
            if (IsSelectable)
            {
                DependencyObject view = this;
                while (view != null && !(view is RadNavigationView))
                {
                    view = VisualTreeHelper.GetParent(view);
                }
                (view as RadNavigationView)?.SelectContainer(this);
            }
        }

        private static ControlTemplate CreateTemplate()
        {
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(ContentProperty));
            header.SetValue(ContentPresenter.ContentTemplateProperty, new TemplateBindingExtension(ContentTemplateProperty));
            header.SetValue(ContentPresenter.ContentTemplateSelectorProperty, new TemplateBindingExtension(ContentTemplateSelectorProperty));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            border.AppendChild(header);

            // the nested items take the view's DisplayMemberPath and ItemContainerStyle, as the top items do
            var subItems = new FrameworkElementFactory(typeof(SubItemsControl));
            var view = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(RadNavigationView), 1);
            subItems.SetValue(ItemsControl.ItemsSourceProperty, new TemplateBindingExtension(ItemsSourceProperty));
            subItems.SetBinding(ItemsControl.DisplayMemberPathProperty, new Binding(nameof(ItemsControl.DisplayMemberPath)) { RelativeSource = view });
            subItems.SetBinding(ItemsControl.ItemContainerStyleProperty, new Binding(nameof(ItemsControl.ItemContainerStyle)) { RelativeSource = view });
            subItems.SetBinding(VisibilityProperty, new Binding(nameof(IsExpanded))
            {
                RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter()
            });
            subItems.SetValue(MarginProperty, new Thickness(16, 0, 0, 0));

            var root = new FrameworkElementFactory(typeof(StackPanel));
            root.AppendChild(border);
            root.AppendChild(subItems);
            return new ControlTemplate(typeof(RadNavigationViewItem)) { VisualTree = root };
        }

        private class SubItemsControl : ItemsControl
        {
            protected override DependencyObject GetContainerForItemOverride() => new RadNavigationViewItem();

            protected override bool IsItemItsOwnContainerOverride(object item) => item is RadNavigationViewItem;
        }
    }
}
