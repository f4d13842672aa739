/*
 * Builds the multi-select grid that lists gateways in selector mode, with a bold name column and a
 * type column shown as an icon. The columns are installed first and default sorting is added
 * afterwards. CollectionViewModel exposes the base view model so the management workspace can
 * reach its gateway managers.
 */
namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Data;

    using TELTATRA.PresentationCore.Controls.CollectionSelector;
    using TELTATRA.PresentationCore.Interfaces;
    using TELTATRA.PresentationCore.Resources;

    public class GatewayCollectionSelector :
        GridViewCollectionSelector<GatewayViewCollectionViewModel, GatewayViewCollection>
    {
        public GatewayViewCollectionViewModel CollectionViewModel => this.ViewModel;

        public GatewayCollectionSelector()
            : base(multiSelect: true, configureSortDescriptors: true)
        {
            // Columns are installed before InitializeGridView adds sort descriptors whose members,
            // "Type" and "Name", are the same strings given to these columns.
            this.UpdateGridViewColumnsAndMode(GetColumns(), CollectionSelectorMode.Selector);
            this.InitializeGridView();
        }

        private static Collection<GridViewColumn> GetColumns()
        {
            var col = NewColumn("Name", StringResources.Label_Name, typeof(string));
            col.CellStyle = Win911ThemeManager.BoldGridViewCellStyle;
            return new Collection<GridViewColumn>
                {
                    col,
                    ModuleTypeColumn()
                };
        }

        private static GridViewColumn ModuleTypeColumn()
        {
            var col = NewColumn("Type", StringResources.Label_Type, typeof(string));
            col.IsFilterable = true;
            col.IsSortable = true;
            // FindResource throws if no resource with this key exists in the application's
            // resources, so the constructor fails when the template is not loaded.
            col.CellTemplate = (DataTemplate)Application.Current.FindResource("ModuleTypeIconDataTemplate");
            return col;
        }

        private void InitializeGridView()
        {
            // Descriptors apply in the order added: rows are sorted by Type first, and Name only
            // orders gateways of the same type.
            this.GridView.SortDescriptors.Add(new SortDescriptor { Member = "Type", SortDirection = ListSortDirection.Ascending });
            this.GridView.SortDescriptors.Add(new SortDescriptor { Member = "Name", SortDirection = ListSortDirection.Ascending });
        }
    }
}
