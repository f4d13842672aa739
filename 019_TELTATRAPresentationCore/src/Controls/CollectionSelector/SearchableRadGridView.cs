using System.Collections;
using System.Linq;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector;

/// <summary>
/// A RadGridView that shows only the rows whose bound column values contain the search string.
/// </summary>
public class SearchableRadGridView : RadGridView, ISelector
{
    private string _searchString;

    public SearchableRadGridView()
    {
        base.DataLoaded += (sender, args) =>
        {
            ApplySearch();
            DataLoaded?.Invoke(this, args);
        };
    }

    public new event EventHandler<EventArgs> DataLoaded;

    public string SearchString
    {
        get => _searchString;
        set
        {
            _searchString = value;
            ApplySearch();
        }
    }

    IList ISelector.Items => Items;

    IList ISelector.SelectedItems => SelectedItems;

    private void ApplySearch()
    {
        if (ItemsSource == null)
        {
            return;
        }

        Items.Clear();
        foreach (var item in ItemsSource)
        {
            if (string.IsNullOrEmpty(_searchString) || Columns.OfType<GridViewDataColumn>().Any(column => Matches(item, column)))
            {
                Items.Add(item);
            }
        }
    }

    private bool Matches(object item, GridViewDataColumn column)
    {
        var path = column.DataMemberBinding?.Path?.Path;
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        var value = item?.GetType().GetProperty(path)?.GetValue(item)?.ToString();
        return value != null && value.IndexOf(_searchString, StringComparison.CurrentCultureIgnoreCase) >= 0;
    }
}
