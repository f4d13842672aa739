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
        base.DataLoaded += (sender, args) => DataLoaded?.Invoke(this, args);
    }

    public new event EventHandler<EventArgs> DataLoaded;

    public string SearchString
    {
        get => _searchString;
        set
        {
            _searchString = value;
            RefreshItems();
        }
    }

    IList ISelector.Items => Items;

    IList ISelector.SelectedItems => SelectedItems;

    /// <summary>The grid's filters and sorting apply as well; this keeps the rows the search matches.</summary>
    protected override bool FilterItem(object item) =>
        string.IsNullOrEmpty(_searchString) || Columns.OfType<GridViewDataColumn>().Any(column => Matches(item, column));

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
