using System.Collections;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// A RadGridView that shows only the rows that match the search string, through the grid's own search by text.
/// </summary>
public class SearchableRadGridView : RadGridView, ISelector
{
    private string _searchString;

    public SearchableRadGridView()
    {
        base.DataLoaded += (sender, args) => DataLoaded?.Invoke(this, args);
    }

    public new event EventHandler<EventArgs> DataLoaded;

    public string SearchString
    {
        get => _searchString;
        set
        {
            _searchString = value;
            ((RoutedUICommand)RadGridViewCommands.SearchByText).Execute(value, this);
        }
    }

    IList ISelector.Items => Items;

    IList ISelector.SelectedItems => SelectedItems;

    IEnumerable ISelector.ItemsSource
    {
        get => (IEnumerable)ItemsSource;
        set => ItemsSource = value;
    }
}
