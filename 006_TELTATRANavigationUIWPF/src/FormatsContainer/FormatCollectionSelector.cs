/*
 * Configures a Telerik grid selector for format views with five columns: a type icon, a bold name,
 * language, data type and message part. Rows are sorted by type, then by name. One filter
 * descriptor on IsSimpleFormat is added at construction and kept for the selector's lifetime.
 * FilterGridByFormatType switches between simple and complex formats by changing that descriptor's
 * Value rather than replacing it. The default language filter is applied only once the grid has
 * loaded.
 */
using System.Collections.ObjectModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.Controls.CollectionSelector;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.StringResourceCore.Resources;
using Application = System.Windows.Application;
using DataTemplate = System.Windows.DataTemplate;
using FrameworkElement = System.Windows.FrameworkElement;
using ListSortDirection = System.ComponentModel.ListSortDirection;
using RoutedEventArgs = System.Windows.RoutedEventArgs;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
  public class FormatCollectionSelector : GridViewCollectionSelector<FormatViewCollectionViewModel, FormatViewCollection>
  {
    public FormatViewCollectionViewModel CollectionViewModel => ViewModel;

    /// <summary>
    /// Starts as true, so only simple formats are listed until FilterGridByFormatType(false) is
    /// called.
    /// </summary>
    private FilterDescriptor simpleFormatFilter = new FilterDescriptor("IsSimpleFormat", FilterOperator.IsEqualTo, true);

    public FormatCollectionSelector() : base(true, true)
    {
      // Columns are installed before the sort and filter descriptors in InitializeGridView are
      // configured.
      UpdateGridViewColumnsAndMode(GetColumns(), CollectionSelectorMode.Grid);

      InitializeGridView();

      // Deferred to the Loaded event and run on each Loaded raise, which WPF can fire more than
      // once for the same element.
      GridView.Loaded += (sender, args) =>
        {
          TelerikFilterHelper.SetDefaultLanguageFilter(GridView);
        };
    }

    private static Collection<GridViewColumn> GetColumns()
    {
      var nameColumn = NewColumn("Name", StringResources.Label_Name, typeof(string));
      nameColumn.CellStyle = Win911ThemeManager.BoldGridViewCellStyle;

      return new Collection<GridViewColumn>
        {
          ModuleTypeColumn(),
          nameColumn,
          NewColumn("Language", StringResources.Label_Language, typeof(string)),
          NewColumn("TargetData", StringResources.Label_DataType, typeof(TargetDataTypes)),
          NewColumn("MessagePart", StringResources.Label_MessagePart, typeof(MessageParts))
        };
    }

    private static GridViewColumn ModuleTypeColumn()
    {
      var column = NewColumn("Type", StringResources.Label_Type, typeof(string));
      column.IsFilterable = true;
      column.IsSortable = true;
      // FindResource throws if the key is missing from application resources, and the cast throws
      // if the resource is not a DataTemplate.
      column.CellTemplate = (DataTemplate) Application.Current.FindResource("ModuleTypeIconDataTemplate");
      return column;
    }

    private void InitializeGridView()
    {
      var sortDescriptors = GridView.SortDescriptors;
      // Type is the primary sort key and Name the secondary one, so rows that share a Type come
      // out in alphabetical order by Name.
      sortDescriptors.Add(new SortDescriptor
        {
          Member = "Type",
          SortDirection = ListSortDirection.Ascending
        });

      sortDescriptors.Add(new SortDescriptor
        {
          Member = "Name",
          SortDirection = ListSortDirection.Ascending
        });

      // This same instance is later mutated by FilterGridByFormatType, so it must stay in the
      // collection.
      GridView.FilterDescriptors.Add(simpleFormatFilter);
    }

    /// <summary>Filters the grid to display only simple or complex format contents.</summary>
    public void FilterGridByFormatType(bool isSimpleFormatSelected)
    {
      // True keeps rows whose IsSimpleFormat is true, and false keeps the complex ones; both kinds
      // are never shown together.
      simpleFormatFilter.Value = isSimpleFormatSelected;
    }
  }
}
