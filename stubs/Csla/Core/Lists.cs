// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The list bases, all over ObservableCollection<T>: read-only lists, editable child lists and dynamic root lists.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using SerializationInfo = Csla.Serialization.Mobile.SerializationInfo;
using System.Threading.Tasks;
using Csla.Core;
using Csla.Serialization.Mobile;

namespace Csla.Core
{
    /// <summary>An observable list that can hold its change events back and passes on its items' changes.</summary>
    [Serializable]
    public class ObservableBindingList<T> : System.Collections.ObjectModel.ObservableCollection<T>, IBusinessObject, INotifyBusy,
        INotifyChildChanged, IMobileObject, ICopyState
    {
        private static int _lastIdentity;
        [NonSerialized] private int _identity;

        [field: NonSerialized] public event BusyChangedEventHandler BusyChanged;
        [field: NonSerialized] public event EventHandler<ErrorEventArgs> UnhandledAsyncException;
        [field: NonSerialized] public event EventHandler<ChildChangedEventArgs> ChildChanged;

        public ObservableBindingList()
        {
            RaiseListChangedEvents = true;
        }

        public int Identity => _identity != 0 ? _identity : (_identity = System.Threading.Interlocked.Increment(ref _lastIdentity));

        public bool RaiseListChangedEvents { get; set; }

        public virtual bool IsSelfBusy => false;

        public virtual bool IsBusy => IsSelfBusy || Items.OfType<INotifyBusy>().Any(i => i.IsBusy);

        public void AddRange(IEnumerable<T> range)
        {
            foreach (var item in range.ToList()) Add(item);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (RaiseListChangedEvents) base.OnCollectionChanged(e);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            OnAddEventHooks(item);
        }

        protected override void SetItem(int index, T item)
        {
            OnRemoveEventHooks(this[index]);
            base.SetItem(index, item);
            OnAddEventHooks(item);
        }

        protected override void RemoveItem(int index)
        {
            OnRemoveEventHooks(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in Items) OnRemoveEventHooks(item);
            base.ClearItems();
        }

        protected virtual void OnAddEventHooks(T item)
        {
            if (item is INotifyPropertyChanged bindable) bindable.PropertyChanged += Child_PropertyChanged;
            if (item is INotifyChildChanged parent) parent.ChildChanged += Child_ChildChanged;
            if (item is INotifyBusy busy) busy.BusyChanged += Child_BusyChanged;
        }

        protected virtual void OnRemoveEventHooks(T item)
        {
            if (item is INotifyPropertyChanged bindable) bindable.PropertyChanged -= Child_PropertyChanged;
            if (item is INotifyChildChanged parent) parent.ChildChanged -= Child_ChildChanged;
            if (item is INotifyBusy busy) busy.BusyChanged -= Child_BusyChanged;
        }

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e) => OnChildChanged(new ChildChangedEventArgs(sender, e));
        private void Child_ChildChanged(object sender, ChildChangedEventArgs e) => OnChildChanged(e);
        private void Child_BusyChanged(object sender, BusyChangedEventArgs e) => OnBusyChanged(e);

        protected virtual void OnChildChanged(ChildChangedEventArgs e) => ChildChanged?.Invoke(this, e);

        protected virtual void OnBusyChanged(BusyChangedEventArgs e)
        {
            BusyChanged?.Invoke(this, e);
            OnPropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }

        protected virtual void OnUnhandledAsyncException(ErrorEventArgs error) => UnhandledAsyncException?.Invoke(this, error);

        [OnDeserialized]
        private void OnDeserializedHandler(StreamingContext context)
        {
            foreach (var item in Items) OnAddEventHooks(item);
        }

        void ICopyState.CopyStateFrom(object source, Func<object, object> copy) => CopyStateFrom((ObservableBindingList<T>)source, copy);

        /// <summary>Takes copies of the other list's items (see ObjectCloner).</summary>
        internal virtual void CopyStateFrom(ObservableBindingList<T> source, Func<object, object> copy)
        {
            RaiseListChangedEvents = source.RaiseListChangedEvents;
            foreach (var item in source.Items)
            {
                var itemCopy = (T)copy(item);
                Items.Add(itemCopy);
                OnAddEventHooks(itemCopy);
            }
        }

        void IMobileObject.GetState(SerializationInfo info) => info.AddValue("items", Items.ToArray());
        void IMobileObject.GetChildren(SerializationInfo info, MobileFormatter formatter) { }

        void IMobileObject.SetState(SerializationInfo info)
        {
            Clear();
            AddRange((T[])info.GetValue("items"));
        }

        void IMobileObject.SetChildren(SerializationInfo info, MobileFormatter formatter) { }
    }
}

namespace Csla
{
    /// <summary>A read-only list: items can only be added or removed while IsReadOnly is false.</summary>
    [Serializable]
    public abstract class ReadOnlyListBase<T, C> : ObservableBindingList<C> where T : ReadOnlyListBase<T, C>
    {
        protected ReadOnlyListBase()
        {
            IsReadOnly = true;
        }

        public bool IsReadOnly { get; protected set; }

        public virtual T Clone() => (T)ObjectCloner.Clone(this);

        internal override void CopyStateFrom(ObservableBindingList<C> source, Func<object, object> copy)
        {
            base.CopyStateFrom(source, copy);
            IsReadOnly = ((ReadOnlyListBase<T, C>)source).IsReadOnly;
        }

        private void CheckWritable()
        {
            if (IsReadOnly) throw new NotSupportedException("The collection is read-only");
        }

        protected override void InsertItem(int index, C item)
        {
            CheckWritable();
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, C item)
        {
            CheckWritable();
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            CheckWritable();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            CheckWritable();
            base.ClearItems();
        }
    }

    /// <summary>An editable list of child objects: removed items go to DeletedList until the list is saved.</summary>
    [Serializable]
    public abstract class BusinessListBase<T, C> : ObservableBindingList<C>, IEditableCollection, IParent, ITrackStatus, ISavable,
        IDataPortalTarget, IChildListUpdate
        where T : BusinessListBase<T, C>
        where C : IEditableBusinessObject
    {
        private MobileList<C> _deletedList;
        private bool _isChild;
        [NonSerialized] private IParent _parent;

        [field: NonSerialized] public event EventHandler<SavedEventArgs> Saved;

        protected MobileList<C> DeletedList => _deletedList ?? (_deletedList = new MobileList<C>());

        [Browsable(false)]
        public IParent Parent => _parent;

        public bool IsChild => _isChild;

        protected void MarkAsChild() => _isChild = true;

        void IEditableCollection.SetParent(IParent parent) => _parent = parent;

        public virtual bool IsDirty => DeletedList.Count > 0 || Items.Any(i => i.IsDirty);
        public virtual bool IsValid => Items.All(i => i.IsValid);
        bool ITrackStatus.IsSelfDirty => IsDirty;
        bool ITrackStatus.IsSelfValid => IsValid;
        bool ITrackStatus.IsNew => false;
        bool ITrackStatus.IsDeleted => false;
        /// <summary>
        /// The stub checks no authorization here. CSLA's list also requires permission to edit the
        /// object before it counts as savable.
        /// </summary>
        public virtual bool IsSavable => IsDirty && IsValid && !IsBusy;

        protected override void InsertItem(int index, C item)
        {
            item.SetParent(this);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, C item)
        {
            DeleteChild(this[index]);
            item.SetParent(this);
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            DeleteChild(item);
        }

        protected override void ClearItems()
        {
            while (Count > 0) RemoveItem(0);
        }

        private void DeleteChild(C item)
        {
            item.DeleteChild();
            if (!item.IsNew && !DeletedList.Contains(item)) DeletedList.Add(item);
        }

        public virtual T Clone() => (T)ObjectCloner.Clone(this);

        [OnDeserialized]
        private void OnDeserializedHandler(StreamingContext context)
        {
            foreach (var item in Items) item.SetParent(this);
        }

        internal override void CopyStateFrom(ObservableBindingList<C> source, Func<object, object> copy)
        {
            base.CopyStateFrom(source, copy);
            var original = (BusinessListBase<T, C>)source;
            _isChild = original._isChild;
            foreach (var item in original.DeletedList) DeletedList.Add((C)copy(item));
            foreach (var item in Items) item.SetParent(this);
        }

        /// <summary>Saves a root list through the data portal and returns the saved list.</summary>
        public async Task<T> SaveAsync()
        {
            // The stub has no n-level undo, so there is no edit-level check and no ISupportUndo
            // for ViewModel to call. CSLA's BusinessListBase implements ISupportUndo and refuses
            // to save a list that still has an edit open.
            if (IsChild) throw new InvalidOperationException("Can not directly save a child list");
            if (!IsValid) throw new Rules.ValidationException("Object is not valid and can not be saved");
            if (IsBusy) throw new InvalidOperationException("Object is busy and can not be saved");
            var result = IsDirty ? (T)await DataPortal.UpdateAsync((object)this) : (T)this;
            Saved?.Invoke(this, new SavedEventArgs(result));
            return result;
        }

        async Task<object> ISavable.SaveAsync() => await SaveAsync();

        async Task<object> ISavable.SaveAsync(bool forceUpdate) => await SaveAsync();

        /// <summary>Deletes the removed items, then inserts or updates the others.</summary>
        async Task IChildListUpdate.UpdateChildrenAsync(object[] parameters)
        {
            foreach (var item in DeletedList.ToList()) await DataPortal.UpdateChildAsync(item, parameters);
            DeletedList.Clear();
            foreach (var item in Items.ToList()) await DataPortal.UpdateChildAsync(item, parameters);
        }

        void IDataPortalTarget.MarkNew() { }
        void IDataPortalTarget.MarkOld() { }
        void IDataPortalTarget.MarkAsChild() => MarkAsChild();
    }

    /// <summary>A list of root objects that are saved one at a time.</summary>
    [Serializable]
    public abstract class DynamicListBase<T> : ObservableBindingList<T>
        where T : IEditableBusinessObject, ISavable
    {
        /// <summary>
        /// This stub saves the item whatever its state, so an invalid item that is not deleted
        /// makes SaveAsync throw. Removing an item here only takes it out of the list. CSLA's
        /// dynamic list saves only items that are deleted or both valid and dirty, and deletes and
        /// saves an item when it is removed.
        /// </summary>
        public async Task SaveItemAsync(int index)
        {
            var item = this[index];
            var saved = (T)await item.SaveAsync();
            if (item.IsDeleted) Remove(item);
            else if (!ReferenceEquals(saved, item)) this[index] = saved;
        }

        public Task SaveItemAsync(T item) => SaveItemAsync(IndexOf(item));
    }
}
