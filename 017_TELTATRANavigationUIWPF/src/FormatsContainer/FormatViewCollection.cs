/*
 * Wraps a list of IFormatView items in an observable collection that meets
 * IWin911BusinessObjectCollection only as far as comparison and change notification need. All of
 * its fetch, paging, refresh and serialization members throw NotSupportedException, and its
 * FetchCompleted and PageCompleted events discard every handler, so the items must be supplied
 * through the constructor. Identity and DalFactoryType are never assigned, so they stay 0 and
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using Csla.Core;
using Csla.Serialization.Mobile;

namespace TELTATRA.Navigation.UI.WPF.FormatsContainer
{
    public class FormatViewCollection : System.Collections.ObjectModel.ObservableCollection<IFormatView>, IComparable, IWin911BusinessObjectCollection
    {
        /// <summary>
        /// The accessors are empty, so subscribing succeeds but the handler is dropped and never
        /// called.
        /// </summary>
        event EventHandler<PageCompletedEventArgs> IWin911BusinessObjectCollection.FetchCompleted
        {
            add { }
            remove { }
        }

        event EventHandler<PageCompletedEventArgs> IWin911BusinessObjectCollection.PageCompleted
        {
            add { }
            remove { }
        }

        public int Identity { get; }
        public bool RaiseListChangedEvents { get; set; }
        public bool IsFullCollection { get; set; }
        public string DalFactoryType { get; }

        public FormatViewCollection(IEnumerable<IFormatView> collection) : base(collection) {}

        /// <summary>
        /// A non-null object that is not a FormatViewCollection becomes null through the as-cast
        /// and so compares as 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            return ReferenceEquals(this, obj) ? 0 : CompareTo(obj as FormatViewCollection);
        }

        public virtual int CompareTo(FormatViewCollection other)
        {
            if (other == null) return 1;

            // Size decides first: 5 items against 3 gives 2, and 3 against 5 gives -2.
            var countComparison = Count - other.Count;
            if (countComparison != 0) return countComparison;

            // With equal counts the result is 1 if some item here has no item in other whose
            // CompareTo returns 0, and 0 otherwise. Matches are not paired off, so {a, a} against
            // {a, b} gives 0, while {a, b} against {a, a} gives 1.
            var notEqual = this.Any(obj => other.All(o => o.CompareTo(obj) != 0));
            return notEqual ? 1 : 0;
        }

        #region IWin911BusinessObjectCollection

        /// <summary>
        /// Serialization through MobileFormatter is not supported; each of these four members
        /// throws.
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

        #endregion
    }
}
