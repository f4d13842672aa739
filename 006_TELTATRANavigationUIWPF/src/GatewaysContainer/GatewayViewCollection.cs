/*
 * Holds gateway views in an observable list that implements the business-collection interfaces
 * only as far as the Csla data portal needs to build one. It is filled only through `Create`,
 * which adds the supplied items in order. The fetch, refresh, paging and mobile-serialization
 * members all throw `NotSupportedException`. The fetch and page events discard their handlers.
 */
namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BusinessCore.Interfaces;
    using BusinessCore.MessageData;
    using Csla;
    using Csla.Serialization.Mobile;

    [Serializable]
    public class GatewayViewCollection : System.Collections.ObjectModel.ObservableCollection<IGatewayView>, IWin911BusinessObjectCollection, IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>
    {
        #region Properties
        /// <summary>
        /// `Identity` and `DalFactoryType` have no setters and are never assigned here, so they
        /// keep their defaults of 0 and null.
        /// </summary>
        public int Identity { get; }

        public bool RaiseListChangedEvents { get; set; }

        public bool IsFullCollection { get; set; }

        public string DalFactoryType { get; }

        #region IBusinessObjectCollectionEvents
        event EventHandler<BusinessCore.EventArguments.PageCompletedEventArgs> IWin911BusinessObjectCollection.FetchCompleted
        {
            // Empty accessors drop every subscriber, so these events never reach anyone.
            add { }
            remove { }
        }
        event EventHandler<BusinessCore.EventArguments.PageCompletedEventArgs> IWin911BusinessObjectCollection.PageCompleted
        {
            add { }
            remove { }
        }
        #endregion IBusinessObjectCollectionEvents

        #endregion Properties

        #region Constructors
        public GatewayViewCollection()
        {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Null sorts before this collection, the same instance compares equal, and any other
        /// object goes to the typed overload, where a non-collection arrives as null and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            if (ReferenceEquals(this, obj)) return 0;
            return CompareTo(obj as GatewayViewCollection);
        }

        /// <summary>
        /// Counts decide first: 3 items against 1 gives 2. With equal counts the result is 1 if any
        /// item here has no item in `other` that compares to it as 0, and 0 otherwise.
        /// </summary>
        public virtual int CompareTo(GatewayViewCollection other)
        {
            if (other == null) return 1;
            int c = this.Count - other.Count;
            return c != 0 ? c : this.Any(obj => other.All(o => o.CompareTo(obj) != 0)) ? 1 : 0;
        }

        /// <summary>
        /// The four mobile-serialization hooks throw, so this collection cannot take part in
        /// `MobileFormatter` serialization.
        /// </summary>
        public void GetState(SerializationInfo info)
        {
            throw new NotSupportedException();
        }

        public void GetChildren(SerializationInfo info, MobileFormatter formatter)
        {
            throw new NotSupportedException();
        }

        public void SetState(SerializationInfo info)
        {
            throw new NotSupportedException();
        }

        public void SetChildren(SerializationInfo info, MobileFormatter formatter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The data-access members throw; items come only from `Create`.
        /// </summary>
        public Task<GenericResult<IWin911BusinessObjectCollection>> FetchAllAsync()
        {
            throw new NotSupportedException();
        }

        public Task<GenericResult<IWin911BusinessObjectCollection>> AppendNewItemsAsync(DateTime newerThan, List<Guid> deletedIds, IWin911BusinessObjectCollection existingCollection)
        {
            throw new NotSupportedException();
        }

        public Task<GenericResult<IWin911BusinessObjectCollection>> SearchAsync(IEnumerable<Guid> ids)
        {
            throw new NotSupportedException();
        }

        public Task RefreshAsync()
        {
            throw new NotSupportedException();
        }

        public Task RefreshAsync(List<Guid> ids)
        {
            throw new NotSupportedException();
        }

        public Task<GenericResult> FetchAllPagedAsync(int startPage = 0, Guid? parentId = null, int? pageSize = null)
        {
            throw new NotSupportedException();
        }

        public Task<GenericResult> FetchFirstPageAsync(Guid? parentId = null, int? pageSize = null)
        {
            throw new NotSupportedException();
        }

        public void StopPagedFetch()
        {
            throw new NotSupportedException();
        }

        #region Create

        /// <summary>
        /// `RunLocal` makes the data portal run `Create` in the calling process.
        /// `GatewayViewCollectionViewModel.FetchAll` calls it through `DataPortal.CreateAsync` with
        /// its merged gateway list.
        /// </summary>
        [Csla.RunLocalAttribute]
        [Csla.Create]
        protected Task Create(IEnumerable<IGatewayView> collection)
        {
            foreach (var item in collection)
                Add(item);
            return Task.CompletedTask;
        }


        #endregion Create

        #endregion Methods
    }
}
