// Stand-in for Telerik UI for WPF (not served here): the data grid and its column definitions.
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public class RadGridView : GridViewDataControl
    {
    }

    public static class RadGridViewCommands
    {
        /// <summary>Executed on a grid with a text: the grid shows only the rows that match it (GridViewDataControl).</summary>
        public static ICommand SearchByText { get; } = new RoutedUICommand("Search by text", nameof(SearchByText), typeof(RadGridViewCommands));
    }

    public abstract class GridViewColumn : FrameworkContentElement
    {
        public string UniqueName { get; set; }

        public object Header { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public Style CellStyle { get; set; }

        public bool IsFilterable { get; set; } = true;

        public bool IsSortable { get; set; } = true;
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }

        public Type DataType { get; set; }
    }

    /// <summary>The column of check boxes that selects rows.</summary>
    public class GridViewSelectColumn : GridViewColumn
    {
    }
}
