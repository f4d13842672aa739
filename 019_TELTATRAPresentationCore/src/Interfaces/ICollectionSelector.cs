/*
 * A list that shows a collection and tracks the selection by item Guid. It can select one or
 * several items by id, return the selected ids or the selected object, test whether an id is in
 * the list, and clear the selection. Events report selection changes, the start and end of a
 * refresh, and a loaded model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface ICollectionSelector
    {
        event EventHandler<SelectionChangeEventArgs> SelectionChanged;
        event EventHandler ItemsRefreshing;
        event EventHandler ItemsRefreshed;
        event EventHandler ModelLoaded;
        IChildDisplayProvider Navigation { get; set; }
        bool IsViewModelInitialized { get; }
        object DataContext { get; set; }
        void UnselectAll();
        Task RefreshCollection();
        /// <summary>
        /// This overload also receives the ids of deleted items.
        /// </summary>
        Task RefreshCollection(List<Guid> deletedIds);
        void SelectItem(Guid id);
        void SelectItems(IEnumerable<Guid> ids);
        /// <summary>
        /// Returns the selected ids as a Collection of Guid.
        /// </summary>
        Collection<Guid> GetSelection();
        IWin911BusinessObject GetSelectedItem();
        bool Contains(Guid id);
    }
}
