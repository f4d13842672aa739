using System.Globalization;
using Telerik.Windows.Data;
using TELTATRA.PresentationCore.Controls.CollectionSelector;

namespace TELTATRA.PresentationCore.Helpers;

/// <summary>
/// Sets the filters of a grid: the user's language by default, or a list kept from before.
/// </summary>
public static class TelerikFilterHelper
{
    private const string LanguageMember = "Language";

    public static void SetDefaultLanguageFilter(SearchableRadGridView grid)
    {
        if (grid.FilterDescriptors.OfType<FilterDescriptor>().Any(filter => filter.Member == LanguageMember))
        {
            return;
        }

        grid.FilterDescriptors.Add(new FilterDescriptor(LanguageMember, FilterOperator.IsEqualTo, CultureInfo.CurrentUICulture.Name));
    }

    public static void LoadFilters(SearchableRadGridView grid, List<IFilterDescriptor> filters)
    {
        grid.FilterDescriptors.Clear();
        foreach (var filter in filters)
        {
            grid.FilterDescriptors.Add(filter);
        }
    }
}
