/*
 * Lists gateways in a grid with a bold Name column and a Type column drawn through an icon
 * template, sorted by type and then by name. Its view model is exposed as CollectionViewModel,
 * which the collection editor and the workspace read to get the gateway managers and the existing
 * gateways.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Controls.CollectionSelector;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
  public class GatewayCollectionSelector : GridViewCollectionSelector<GatewayViewCollectionViewModel, GatewayViewCollection>
  {
    public GatewayViewCollectionViewModel CollectionViewModel
    {
      get
      {
        return ViewModel;
      }
    }

    public GatewayCollectionSelector()
      : base(true, true)
    {
      // Columns and mode are set before the sort descriptors are added, because the descriptors
      // refer to the Type and Name members those columns bind.
      UpdateGridViewColumnsAndMode(GetColumns(), CollectionSelectorMode.SelectorView);
      InitializeGridView();
    }

    private static Collection<GridViewColumn> GetColumns()
    {
      GridViewDataColumn nameColumn = NewColumn("Name", StringResources.Label_Name, typeof(string));     
      nameColumn.CellStyle = Win911ThemeManager.BoldGridViewCellStyle;
      return new Collection<GridViewColumn>()
      {
        nameColumn,
        ModuleTypeColumn()
      };
    }

    private static GridViewColumn ModuleTypeColumn()
    {
      GridViewDataColumn column = NewColumn("Type", StringResources.Label_Type, typeof(string));
      column.IsFilterable = true;
      column.IsSortable = true;
      // FindResource throws if no resource with this key can be found in the application's
      // resources.
      column.CellTemplate = (DataTemplate)Application.Current.FindResource("ModuleTypeIconDataTemplate");
      return column;
    }

    private void InitializeGridView()
    {
      // The order of adding matters: Type is the primary sort, and Name only orders gateways that
      // share a type.
      SortDescriptorCollection sortDescriptors = GridView.SortDescriptors;
      SortDescriptor typeSortDescriptor = new SortDescriptor();
      typeSortDescriptor.Member = "Type";
      typeSortDescriptor.SortDirection = ListSortDirection.Ascending;
      sortDescriptors.Add(typeSortDescriptor);
      SortDescriptor nameSortDescriptor = new SortDescriptor();
      nameSortDescriptor.Member = "Name";
      nameSortDescriptor.SortDirection = ListSortDirection.Ascending;
      sortDescriptors.Add(nameSortDescriptor);
    }
  }
}
