using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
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
      UpdateGridViewColumnsAndMode(GetColumns(), CollectionSelectorMode.SelectorView);
      InitializeGridView();
    }

    private static Collection<GridViewColumn> GetColumns()
    {
      GridViewDataColumn column1 = NewColumn("Name", StringResources.Label_Name, typeof(string));     
      column1.CellStyle = Win911ThemeManager.BoldGridViewCellStyle;
      return new Collection<GridViewColumn>()
      {
        (GridViewColumn) column1,
        GatewayCollectionSelector.ModuleTypeColumn()
      };
    }

    private static GridViewColumn ModuleTypeColumn()
    {
      GridViewDataColumn gridViewDataColumn = GridViewCollectionSelector<GatewayViewCollectionViewModel, GatewayViewCollection, GridViewCollectionSelectorTemplate>.NewColumn("Type", StringResources.Label_Type, typeof(string));
      ((GridViewColumn)gridViewDataColumn).IsFilterable = true;
      ((GridViewColumn)gridViewDataColumn).IsSortable = true;
      ((GridViewColumn)gridViewDataColumn).CellTemplate = (DataTemplate)Application.Current.FindResource("ModuleTypeIconDataTemplate");
      return (GridViewColumn)gridViewDataColumn;
    }

    private void InitializeGridView()
    {
      SortDescriptorCollection sortDescriptors = ((GridViewDataControl)GridView).SortDescriptors;
      SortDescriptor sortDescriptor1 = new SortDescriptor();
      sortDescriptor1.Member = "Type";
      ((SortDescriptorBase)sortDescriptor1).SortDirection = ListSortDirection.Ascending;
      ((Collection<ISortDescriptor>)sortDescriptors).Add((ISortDescriptor)sortDescriptor1);
      SortDescriptorCollection sortDescriptors2 = ((GridViewDataControl)GridView).SortDescriptors;
      SortDescriptor sortDescriptor2 = new SortDescriptor();
      sortDescriptor2.Member = "Name";
      ((SortDescriptorBase)sortDescriptor2).SortDirection = ListSortDirection.Ascending;
      ((Collection<ISortDescriptor>)sortDescriptors2).Add((ISortDescriptor)sortDescriptor2);
    }
  }
}
