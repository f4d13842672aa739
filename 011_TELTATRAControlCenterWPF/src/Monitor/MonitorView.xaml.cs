/*
 * Links the alarm grid's columns to the Columns menu and to the view model's layouts. The
 * constructor builds one checkable menu item per grid column, subscribes to the view model, and
 * then passes the column keys from which the default layout is built. Choosing a layout raises
 * PropertyChanged, and ApplyLayout turns it into visibility, order and sorting on the grid. Saving
 * reads the grid's current state back into the view model.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Monitor;

/// <summary>
/// Shows the monitor's alarms in the selected column layout. A column is known by its sort member
/// path (its binding path); the Columns menu shows or hides columns, and Save view stores the shown
/// columns in their order with the sort.
/// </summary>
public partial class MonitorView : UserControl
{
    private readonly MonitorViewModel _viewModel;

    public MonitorView()
    {
        InitializeComponent();
        _viewModel = new MonitorViewModel();
        DataContext = _viewModel;

        foreach (var column in AlarmsGrid.Columns)
        {
            // Tag holds the column so ApplyLayout can reach it from the menu item. Every column
            // starts out shown.
            var item = new MenuItem { Header = column.Header, IsCheckable = true, IsChecked = true, Tag = column };
            item.Click += (_, _) => column.Visibility = item.IsChecked ? Visibility.Visible : Visibility.Collapsed;
            ColumnsMenu.Items.Add(item);
        }

        // Subscribed before LoadLayouts, which selects the first layout, so that selection is
        // applied to the grid straight away.
        _viewModel.PropertyChanged += HandleViewModelPropertyChanged;
        _viewModel.LoadLayouts(AlarmsGrid.Columns.Select(c => c.SortMemberPath).ToList());
    }

    private void HandleViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(MonitorViewModel.SelectedLayout) && _viewModel.SelectedLayout != null)
        {
            ApplyLayout(_viewModel.SelectedLayout.Model);
        }
    }

    private void ApplyLayout(DataRepository.Models.ColumnSettings layout)
    {
        var shown = layout.Columns ?? new List<string>();
        foreach (var item in ColumnsMenu.Items.OfType<MenuItem>())
        {
            var column = (DataGridColumn)item.Tag;
            // A column the layout doesn't name is unchecked and collapsed, so a layout with no
            // Columns list hides every column.
            item.IsChecked = shown.Contains(column.SortMemberPath);
            column.Visibility = item.IsChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        var index = 0;
        // Shown columns get display indexes 0, 1, 2 in the layout's order, and keys with no
        // matching column are skipped. For example, layout [B, A] on a grid A, B, C puts B at 0
        // and A at 1.
        foreach (var column in shown.Select(key => AlarmsGrid.Columns.FirstOrDefault(c => c.SortMemberPath == key)).Where(c => c != null))
        {
            column.DisplayIndex = index++;
        }

        AlarmsGrid.Items.SortDescriptions.Clear();
        foreach (var column in AlarmsGrid.Columns)
        {
            // Every column's sort direction is reset, and only columns found in FieldSortSettings
            // get one back. Sort descriptions are added in grid column order, not in saved order.
            column.SortDirection = layout.FieldSortSettings != null && layout.FieldSortSettings.TryGetValue(column.SortMemberPath, out var direction) ? direction : null;
            if (column.SortDirection != null)
            {
                AlarmsGrid.Items.SortDescriptions.Add(new SortDescription(column.SortMemberPath, column.SortDirection.Value));
            }
        }
    }

    private void HandleSaveLayoutClick(object sender, RoutedEventArgs e) =>
        _viewModel.SaveLayout(
            AlarmsGrid.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.SortMemberPath).ToList(),
            AlarmsGrid.Columns.Where(c => c.SortDirection != null).ToDictionary(c => c.SortMemberPath, c => c.SortDirection.Value));
}
