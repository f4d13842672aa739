/*
 * Holds an in-memory list of gateway views so it can stand in as a business object collection for
 * the shared collection view model and grid. Its contents come only from the constructor:
 * GatewayViewCollectionViewModel builds a new instance by merging each module's gateways. The
 * fetch, refresh and mobile serialization members here all throw NotSupportedException. The
 * interface events are never raised, and comparison looks only at count and content.
 */
namespace TELTATRA.Navigation.UI.WPF.GatewaysContainer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;

    using Csla.Core;
    using Csla.Serialization.Mobile;

    using TELTATRA.BusinessCore.EventArguments;
    using TELTATRA.BusinessCore.Interfaces;
    using TELTATRA.BusinessCore.MessageData;

    public class GatewayViewCollection : ObservableCollection<IGatewayView>,
        IWin911BusinessObjectCollection,
        IBusinessObject,
        IComparable,
        IMobileObject,
        IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>
    {
        public GatewayViewCollection(IEnumerable<IGatewayView> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Empty accessors discard every subscription, so handlers attached through the interface
        /// are never called; the same holds for PageCompleted.
        /// </summary>
        event EventHandler<PageCompletedEventArgs> IWin911BusinessObjectCollection.FetchCompleted
        {
            add
            {
            }

            remove
            {
            }
        }

        event EventHandler<PageCompletedEventArgs> IWin911BusinessObjectCollection.PageCompleted
        {
            add
            {
            }

            remove
            {
            }
        }

        /// <summary>
        /// Never assigned, so Identity stays 0 and DalFactoryType stays null.
        /// </summary>
        public int Identity { get; }

        public bool RaiseListChangedEvents { get; set; }

        public bool IsFullCollection { get; set; }

        public string DalFactoryType { get; }

        /// <summary>
        /// Null gives 1, the same instance gives 0, and any other object is compared as a
        /// GatewayViewCollection. An object that is not one arrives there as null and also gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (!ReferenceEquals(this, obj))
            {
                return this.CompareTo(obj as GatewayViewCollection);
            }

            return 0;
        }

        public virtual int CompareTo(GatewayViewCollection other)
        {
            if (other == null)
            {
                return 1;
            }

            // Sizes are compared first: 5 items against 3 returns 2, and 3 against 5 returns -2.
            var countDifference = this.Count - other.Count;

            if (countDifference != 0)
            {
                return countDifference;
            }

            // With equal counts the result is 0 when each item here matches some item in other by
            // the items' own CompareTo, and 1 otherwise, never negative. Matches are not counted,
            // so [a, a] against [a, b] gives 0 while [a, b] against [a, a] gives 1.
            if (!this.Any(item => other.All(otherItem => otherItem.CompareTo(item) != 0)))
            {
                return 0;
            }

            return 1;
        }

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

        public Task<GenericResult<IWin911BusinessObjectCollection>> FetchAllAsync()
        {
            throw new NotSupportedException();
        }

        public Task<GenericResult<IWin911BusinessObjectCollection>> AppendNewItemsAsync(
            DateTime newerThan,
            List<Guid> deletedIds,
            IWin911BusinessObjectCollection existingCollection)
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
    }
}
