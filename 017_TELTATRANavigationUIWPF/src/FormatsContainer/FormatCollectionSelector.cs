/*
 * Defines the grid-based selector for format records, with five columns sorted by type and then by
 * name, and a filter on IsSimpleFormat. The constructor builds the columns, registers the sort and
 * filter descriptors, and defers the language-filter setup until the grid raises Loaded. The one
 * filter descriptor is kept in a field, so FilterGridByFormatType can switch between simple and
 * non-simple formats by changing its value in place.
 */
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.PresentationCore.Controls.CollectionSelector;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.PresentationCore.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    public class FormatCollectionSelector : GridViewCollectionSelector<FormatViewCollectionViewModel, FormatViewCollection>
    {
        /// <summary>
        /// Starts at true, so only simple formats are shown until FilterGridByFormatType is called
        /// with false.
        /// </summary>
        private readonly FilterDescriptor simpleFormatFilter = new FilterDescriptor("IsSimpleFormat", FilterOperator.IsEqualTo, true);

        public FormatViewCollectionViewModel CollectionViewModel => ViewModel;

        public FormatCollectionSelector() : base(true, true)
        {
            UpdateGridViewColumnsAndMode(GetColumns(), CollectionSelectorMode.Edit);

            InitializeGridView();

            // This runs each time the grid raises Loaded, not only the first time, because the
            // handler is never detached.
            GridView.Loaded += (sender, args) =>
                TelerikFilterHelper.SetDefaultLanguageFilter(GridView);
        }

        private static Collection<GridViewColumn> GetColumns()
        {
            GridViewDataColumn nameColumn = NewColumn("Name", StringResources.Label_Name, typeof(string));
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
            GridViewDataColumn column = NewColumn("Type", StringResources.Label_Type, typeof(string));

            column.IsFilterable = true;
            column.IsSortable = true;

            // FindResource throws if the key is missing from the application resources, so that
            // template must be loaded before a selector is constructed.
            column.CellTemplate = (DataTemplate)System.Windows.Application.Current.FindResource("ModuleTypeIconDataTemplate");
            
            return column;
        }

        private void InitializeGridView()
        {
            // Because Type is added first, it is the primary sort key, and Name only orders
            // records that share a type.
            GridView.SortDescriptors.Add(new SortDescriptor()
            {
                Member = "Type",
                SortDirection = ListSortDirection.Ascending
            });

            GridView.SortDescriptors.Add(new SortDescriptor()
            {
                Member = "Name",
                SortDirection = ListSortDirection.Ascending
            });

            GridView.FilterDescriptors.Add(simpleFormatFilter);
        }

        public void FilterGridByFormatType(bool isSimpleFormatSelected)
        {
            // Changes the descriptor instance already in GridView.FilterDescriptors instead of
            // adding a new one, so this class never stacks a second IsSimpleFormat filter.
            simpleFormatFilter.Value = isSimpleFormatSelected;
        }
    }
}
