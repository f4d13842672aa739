using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using Telerik.Windows.Controls;
using System.Reflection;
using Csla.Core;
using Csla.Reflection;
using Telerik.Windows.Controls.GridView;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;

namespace TELTATRA.PresentationCore.Controls.CollectionSelector
{
    /// <summary>
    /// Base class for all <see cref="Rad"/>-based Business Objects Collection Selectors
    /// </summary>
    /// <typeparam name="TCollectionViewModel"></typeparam>
    /// <typeparam name="TCollection"></typeparam>
    /// <typeparam name="TViewTemplate"></typeparam>
    public class GridViewCollectionSelector<TCollectionViewModel, TCollection, TViewTemplate> 
        : CollectionSelector<TCollectionViewModel, TCollection, TViewTemplate>
        where TCollectionViewModel : class, IWin911CollectionViewModel<TCollection>
        where TCollection : IWin911BusinessObjectCollection
        where TViewTemplate : IGridViewCollectionSelectorTemplate, new()
    {
        /// <summary>
        /// <see cref="SearchableRadGridView"/> '<see cref="ContentControl"/>' getter
        /// </summary>
        public SearchableRadGridView GridView => ContentControl.SearchableGridView;

        /// <summary>
        /// <see cref="GridViewCollectionSelector{TCollectionViewModel, TCollection, TViewTemplate}"/> new instance constructor
        /// </summary>
        /// <param name="autoRefreshWhenLoaded">if true the borrowed <see cref="IWin911CollectionViewModel{TCollection}"/> performs 
        ///                                     a soft refresh when loaded, true by default.</param>
        /// <param name="selectFirstItemWhenLoaded">if true the 1st item is selected when loaded, true by default.</param>
        public GridViewCollectionSelector(bool autoRefreshWhenLoaded = true, bool selectFirstItemWhenLoaded = true) 
            : base(autoRefreshWhenLoaded, selectFirstItemWhenLoaded)
        {
            SearchBox.TextChanged += (o, e) =>
            {
                GridView.SearchString = SearchBox.Text;
                SearchBox.Focus();
            };
        }
        protected override void UpdateSelectorSelectionMode() => UpdateGridViewColumns(GridView.Columns);

        /// <summary>
        /// Method to update the provided <see cref="Collection{GridViewColumn}"/>, designed to be called just before we 
        /// switch to grid view.
        /// </summary>
        /// <param name="gridColumns">collection of grid columns</param>
        public void UpdateGridViewColumns(Collection<GridViewColumn> gridColumns)
        {
            if (gridColumns == null) return;
            var columns = gridColumns.Where(c => !(c is GridViewSelectColumn)).ToList();
            GridView.Columns.Clear();
            if (SelectionMode == CollectionSelectorMode.NoSelection || CollectionSelectorMode.MultipleSelect == SelectionMode)
            {
                GridView.CanUserSelect = true;
                var gridViewSelectColumn = new GridViewSelectColumn();
                GridView.Columns.Add(gridViewSelectColumn);
                GridView.SelectionMode = SelectionMode == CollectionSelectorMode.NoSelection
                    ? System.Windows.Controls.SelectionMode.Single
                    : System.Windows.Controls.SelectionMode.Extended;
            }
            else
            {
                GridView.CanUserSelect = false;
            }

            foreach (var col in columns)
            {
                if (!GridView.Columns.Contains(col))
                {
                    GridView.Columns.Add(col);
                }
            }
        }
        public void UpdateGridViewColumnsAndMode(Collection<GridViewColumn> gridColumns, CollectionSelectorMode selectionMode)
        {
            if (Enum.IsDefined(typeof(CollectionSelectorMode), selectionMode) && SelectionMode != selectionMode)
            {
                SelectionMode = selectionMode;
            }

            UpdateGridViewColumns(gridColumns);
        }

        /// <summary>
        /// convenient method to create a <see cref="GridViewDataColumn"/>
        /// </summary>
        /// <param name="info"></param>
        /// <param name="header"></param>
        /// <returns></returns>
        protected static GridViewDataColumn NewColumn(PropertyInfo info, string header)
        {
            return GridViewCreation.NewColumn(info, header);
        }
        public static GridViewDataColumn NewColumn(string bindingPath, string header, Type type)
        {
            return GridViewCreation.NewColumn(bindingPath, header, type);
        }
        protected static PropertyInfo GetPropertyInfo<T>(IPropertyInfo info) where T : IWin911BusinessObject
        {
            return GridViewCreation.GetPropertyInfo<T>(info);
        }
    }
}
