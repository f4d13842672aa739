/*
 * Keeps one static list of grid filter descriptors, shared by every grid that calls in, so filters
 * survive reloads of the grid's data. StoreFilters snapshots a grid's current filters;
 * RefreshFilters reapplies that snapshot or, when it is empty, applies the default language filter
 * and seeds the list from the result. Failures in either method are logged and swallowed.
 */
using Telerik.Windows.Data;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Controls.CollectionSelector;

namespace TELTATRA.PresentationCore.Helpers;

public static class PersistentFormatFilters
{
    /// <summary>
    /// Allow for presistent filters between collection payload changes for example
    /// users dont have to re-apply a filter for every user refresh
    /// </summary>
    private static readonly List<IFilterDescriptor> _filterDescriptors = new();

    public static void StoreFilters(SearchableRadGridView grid)
    {
        try
        {
            var gridFilters = grid.FilterDescriptors;
            if (gridFilters != null)
            {
                // The list is cleared only when the grid has a filter collection, so a null
                // collection keeps the earlier snapshot.
                _filterDescriptors.Clear();
                foreach (var filter in gridFilters)
                {
                    _filterDescriptors.Add(filter);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, Module.PresentationCore, Error.UnableToStoreSelectedFilters);
        }
    }


    public static void RefreshFilters(SearchableRadGridView grid)
    {
        try
        {
            if (_filterDescriptors.Any())
            {
                TelerikFilterHelper.LoadFilters(grid, _filterDescriptors);
            }
            else
            {
                TelerikFilterHelper.SetDefaultLanguageFilter(grid);
               
                // Once the default filter is set, its descriptors become the stored set, so later
                // refreshes take the LoadFilters branch.
                var gridFilters = grid.FilterDescriptors;
                if (gridFilters == null) return;
                foreach (var filter in gridFilters)
                {
                    _filterDescriptors.Add(filter);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, Module.PresentationCore, Error.UnableToStoreSelectedFilters);
        }
    }
}
