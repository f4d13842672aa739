// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The object bases: managed properties, status tracking, parent/child wiring, rules, busy state, save and clone.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using SerializationInfo = Csla.Serialization.Mobile.SerializationInfo;
using System.Threading;
using System.Threading.Tasks;
using Csla.Core;
using Csla.Core.FieldManager;
using Csla.Rules;
using Csla.Serialization.Mobile;

namespace Csla.Core
{
    /// <summary>An object whose state lives in managed properties.</summary>
    [Serializable]
    public abstract class ManagedObjectBase : BindableBase, IMobileObject, ICopyState
    {
        private static int _lastIdentity;

        private FieldDataManager _fields;
        [NonSerialized] private int _identity;

        // created on first use, so objects made without a constructor call (data contract readers) work too
        internal FieldDataManager Fields => _fields ?? (_fields = new FieldDataManager());

        internal int NextIdentity() => _identity != 0 ? _identity : (_identity = Interlocked.Increment(ref _lastIdentity));

        protected static PropertyInfo<P> RegisterProperty<P>(Type objectType, PropertyInfo<P> info) =>
            PropertyInfoManager.RegisterProperty(objectType, info);

        protected P ReadProperty<P>(PropertyInfo<P> propertyInfo) => Cast<P>(ReadValue(propertyInfo));

        protected object ReadProperty(IPropertyInfo propertyInfo) => ReadValue(propertyInfo);

        protected void LoadProperty<P>(PropertyInfo<P> propertyInfo, P newValue) => LoadValue(propertyInfo, newValue);

        protected void LoadProperty(IPropertyInfo propertyInfo, object newValue) => LoadValue(propertyInfo, newValue);

        internal object ReadValue(IPropertyInfo propertyInfo) => Fields.GetValue(propertyInfo);

        internal virtual void LoadValue(IPropertyInfo propertyInfo, object newValue) => Fields.SetValue(propertyInfo, newValue, false);

        void ICopyState.CopyStateFrom(object source, Func<object, object> copy) => CopyStateFrom((ManagedObjectBase)source, copy);

        internal virtual void CopyStateFrom(ManagedObjectBase source, Func<object, object> copy) => Fields.CopyFrom(source.Fields, copy);

        internal static P Cast<P>(object value) => value == null ? default : (P)value;

        void IMobileObject.GetState(SerializationInfo info)
        {
            foreach (var value in Fields.GetValues()) info.AddValue(value.Key, value.Value);
        }

        void IMobileObject.GetChildren(SerializationInfo info, MobileFormatter formatter) { }

        void IMobileObject.SetState(SerializationInfo info)
        {
            foreach (var property in PropertyInfoManager.GetRegisteredProperties(GetType()))
                if (info.Values.ContainsKey(property.Name)) LoadValue(property, info.GetValue(property.Name));
        }

        void IMobileObject.SetChildren(SerializationInfo info, MobileFormatter formatter) { }
    }

    /// <summary>Non-generic base of editable objects: status, rules, children and saving.</summary>
    [Serializable]
    public abstract class BusinessBase : ManagedObjectBase, IEditableBusinessObject, ICheckRules, ISavable, IParent, INotifyChildChanged,
        IRuleHost, IDataPortalTarget
    {
        private static readonly string[] MetaProperties = { "IsDirty", "IsSelfDirty", "IsValid", "IsSelfValid", "IsSavable", "IsBusy", "IsSelfBusy", "IsNew", "IsDeleted" };

        private bool _isNew = true;
        private bool _isDeleted;
        private bool _isDirty = true;
        private bool _isChild;
        private BusinessRules _businessRules;
        [NonSerialized] private IParent _parent;
        [NonSerialized] private bool _isBusy;
        [NonSerialized] private bool[] _lastMeta;

        [field: NonSerialized] public event EventHandler<ChildChangedEventArgs> ChildChanged;
        [field: NonSerialized] public event EventHandler<SavedEventArgs> Saved;
        [field: NonSerialized] public event BusyChangedEventHandler BusyChanged;
        [field: NonSerialized] public event EventHandler<ErrorEventArgs> UnhandledAsyncException;

        public int Identity => NextIdentity();

        [Browsable(false)]
        public IParent Parent => _parent;

        protected FieldDataManager FieldManager => Fields;

        protected BusinessRules BusinessRules
        {
            get
            {
                if (_businessRules == null) _businessRules = new BusinessRules();
                _businessRules.SetTarget(this);
                return _businessRules;
            }
        }

        protected virtual void AddBusinessRules() { }

        #region Status

        public virtual bool IsNew => _isNew;
        public virtual bool IsDeleted => _isDeleted;
        public virtual bool IsSelfDirty => _isDirty;
        public virtual bool IsDirty => IsSelfDirty || Fields.IsDirty();
        public virtual bool IsSelfValid => BusinessRules.GetBrokenRules().ErrorCount == 0;
        public virtual bool IsValid => IsSelfValid && Fields.IsValid();
        /// <summary>
        /// The stub checks no authorization here. CSLA's BusinessBase also requires create, edit or
        /// delete permission, chosen by IsNew and IsDeleted, before the object counts as savable.
        /// </summary>
        public virtual bool IsSavable => IsDirty && IsValid && !IsBusy;
        public bool IsChild => _isChild;
        public virtual bool IsSelfBusy => _isBusy || (_businessRules?.RunningAsyncRules ?? false);
        public virtual bool IsBusy => IsSelfBusy || Fields.IsBusy();

        protected virtual void MarkNew()
        {
            _isNew = true;
            _isDeleted = false;
            MarkDirty();
        }

        protected virtual void MarkOld()
        {
            _isNew = false;
            MarkClean();
        }

        protected void MarkDeleted()
        {
            _isDeleted = true;
            MarkDirty();
        }

        protected void MarkDirty() => MarkDirty(false);

        protected void MarkDirty(bool suppressEvent)
        {
            _isDirty = true;
            if (!suppressEvent) OnMetaPropertiesChanged();
        }

        protected void MarkClean()
        {
            _isDirty = false;
            Fields.MarkClean();
            OnMetaPropertiesChanged();
        }

        protected void MarkAsChild() => _isChild = true;

        protected void MarkBusy()
        {
            _isBusy = true;
            OnBusyChanged(new BusyChangedEventArgs("", true));
        }

        protected void MarkIdle()
        {
            _isBusy = false;
            OnBusyChanged(new BusyChangedEventArgs("", false));
        }

        /// <summary>Marks a root object for deletion; the next save deletes it.</summary>
        public virtual void Delete()
        {
            if (IsChild) throw new NotSupportedException("Can not directly mark a child object for deletion - use its parent collection");
            MarkDeleted();
        }

        /// <summary>
        /// The stub marks any object deleted. CSLA's BusinessBase throws when DeleteChild is called
        /// on a root object.
        /// </summary>
        void IEditableBusinessObject.DeleteChild() => MarkDeleted();

        void IEditableBusinessObject.SetParent(IParent parent) => _parent = parent;

        void IDataPortalTarget.MarkNew() => MarkNew();
        void IDataPortalTarget.MarkOld() => MarkOld();
        void IDataPortalTarget.MarkAsChild() => MarkAsChild();

        /// <summary>Raises PropertyChanged for each status property whose value changed since it was last raised.</summary>
        protected void OnMetaPropertiesChanged()
        {
            var now = new[] { IsDirty, IsSelfDirty, IsValid, IsSelfValid, IsSavable, IsBusy, IsSelfBusy, IsNew, IsDeleted };
            var last = _lastMeta;
            _lastMeta = now;
            for (var i = 0; i < now.Length; i++)
                if (last == null || last[i] != now[i]) OnPropertyChanged(MetaProperties[i]);
        }

        protected virtual void OnBusyChanged(BusyChangedEventArgs args)
        {
            BusyChanged?.Invoke(this, args);
            OnMetaPropertiesChanged();
        }

        protected virtual void OnUnhandledAsyncException(ErrorEventArgs error) => UnhandledAsyncException?.Invoke(this, error);

        #endregion

        #region Managed properties

        /// <summary>
        /// The stub reads the value with no check. CSLA checks read authorization first and returns
        /// the type's default value when reading is not allowed.
        /// </summary>
        protected P GetProperty<P>(PropertyInfo<P> propertyInfo) => ReadProperty(propertyInfo);

        protected object GetProperty(IPropertyInfo propertyInfo) => ReadProperty(propertyInfo);

        protected void SetProperty<P>(PropertyInfo<P> propertyInfo, P newValue) => SetValue(propertyInfo, newValue);

        protected void SetProperty(IPropertyInfo propertyInfo, object newValue) => SetValue(propertyInfo, newValue);

        /// <summary>
        /// There is no write authorization check here. CSLA's SetProperty throws a security
        /// exception when the property may not be written.
        /// </summary>
        private void SetValue(IPropertyInfo propertyInfo, object newValue)
        {
            var oldValue = ReadValue(propertyInfo);
            if (Equals(oldValue, newValue)) return;

            Fields.SetValue(propertyInfo, newValue, true);
            if (!ReferenceEquals(oldValue, newValue)) ChildReplaced(oldValue, newValue);
            PropertyHasChanged(propertyInfo);
        }

        /// <summary>After a property is set: marks the object dirty, checks its rules and raises PropertyChanged.</summary>
        protected virtual void PropertyHasChanged(IPropertyInfo property)
        {
            MarkDirty(true);
            var changed = BusinessRules.CheckRules(property);
            foreach (var name in changed) OnPropertyChanged(name);
            OnMetaPropertiesChanged();
        }

        internal override void LoadValue(IPropertyInfo propertyInfo, object newValue)
        {
            var oldValue = Fields.FieldExists(propertyInfo) ? ReadValue(propertyInfo) : null;
            Fields.SetValue(propertyInfo, newValue, false);
            if (!ReferenceEquals(oldValue, newValue)) ChildReplaced(oldValue, newValue);
        }

        #endregion

        #region Children

        private void ChildReplaced(object oldValue, object newValue)
        {
            if (oldValue is IEditableBusinessObject || oldValue is IEditableCollection) Unhook(oldValue);
            Hook(newValue);
        }

        private void Hook(object child)
        {
            if (child is IEditableBusinessObject editable) editable.SetParent(this);
            else if (child is IEditableCollection collection) collection.SetParent(this);
            else return;

            if (child is INotifyCollectionChanged list) list.CollectionChanged += Child_CollectionChanged;
            else if (child is INotifyPropertyChanged bindable) bindable.PropertyChanged += Child_PropertyChanged;
            if (child is INotifyChildChanged parent) parent.ChildChanged += Child_ChildChanged;
            if (child is INotifyBusy busy) busy.BusyChanged += Child_BusyChanged;
        }

        private void Unhook(object child)
        {
            if (child is INotifyCollectionChanged list) list.CollectionChanged -= Child_CollectionChanged;
            else if (child is INotifyPropertyChanged bindable) bindable.PropertyChanged -= Child_PropertyChanged;
            if (child is INotifyChildChanged parent) parent.ChildChanged -= Child_ChildChanged;
            if (child is INotifyBusy busy) busy.BusyChanged -= Child_BusyChanged;
        }

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e) => OnChildChanged(new ChildChangedEventArgs(sender, e));
        private void Child_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => OnChildChanged(new ChildChangedEventArgs(sender, null));
        private void Child_ChildChanged(object sender, ChildChangedEventArgs e) => OnChildChanged(e);
        private void Child_BusyChanged(object sender, BusyChangedEventArgs e) => OnBusyChanged(e);

        protected virtual void OnChildChanged(ChildChangedEventArgs e)
        {
            ChildChanged?.Invoke(this, e);
            OnMetaPropertiesChanged();
        }

        [OnDeserialized]
        private void OnDeserializedHandler(StreamingContext context)
        {
            foreach (var child in Fields.GetChildren()) Hook(child);
        }

        internal override void CopyStateFrom(ManagedObjectBase source, Func<object, object> copy)
        {
            base.CopyStateFrom(source, copy);
            var original = (BusinessBase)source;
            _isNew = original._isNew;
            _isDeleted = original._isDeleted;
            _isDirty = original._isDirty;
            _isChild = original._isChild;
            BusinessRules.CopyBrokenRules(original.BusinessRules);
            BusinessRules.SuppressRuleChecking = original.BusinessRules.SuppressRuleChecking;
            foreach (var child in Fields.GetChildren()) Hook(child);
        }

        #endregion

        #region Rules

        public void CheckRules()
        {
            foreach (var name in BusinessRules.CheckRules()) OnPropertyChanged(name);
            OnMetaPropertiesChanged();
        }

        public async Task CheckRulesAsync()
        {
            CheckRules();
            await Csla.Threading.BusyHelper.WaitForIdle(this, TimeSpan.FromSeconds(ApplicationContext.DefaultWaitForIdleTimeoutInSeconds));
        }

        public void SuppressRuleChecking() => BusinessRules.SuppressRuleChecking = true;

        public void ResumeRuleChecking() => BusinessRules.SuppressRuleChecking = false;

        public BrokenRulesCollection GetBrokenRules() => BusinessRules.GetBrokenRules();

        [Browsable(false)]
        public virtual BrokenRulesCollection BrokenRulesCollection => BusinessRules.GetBrokenRules();

        object IRuleHost.ReadValue(IPropertyInfo propertyInfo) => ReadValue(propertyInfo);

        void IRuleHost.RulesCompleted(IEnumerable<string> propertyNames)
        {
            foreach (var name in propertyNames) OnPropertyChanged(name);
            OnMetaPropertiesChanged();
        }

        void IRuleHost.RuleBusyChanged(string propertyName, bool busy) => OnBusyChanged(new BusyChangedEventArgs(propertyName, busy));

        void IRuleHost.InvokeAddBusinessRules() => AddBusinessRules();

        #endregion

        #region Saving

        /// <summary>Saves a root object through the data portal when it is dirty and returns the saved object.</summary>
        protected async Task<object> SaveObjectAsync(bool forceUpdate)
        {
            // The stub has no n-level undo, so it makes no edit-level check and no save
            // authorization check. With forceUpdate on a new object, MarkOld leaves the object
            // clean and it goes to the data portal that way. CSLA's BusinessBase throws while an
            // edit is open, checks permission to save, and marks the forced object dirty again
            // after MarkOld.
            if (IsChild) throw new InvalidOperationException("Can not directly save a child object");
            if (forceUpdate && IsNew) MarkOld();
            if (!IsValid && !IsDeleted) throw new ValidationException("Object is not valid and can not be saved");
            if (IsBusy) throw new InvalidOperationException("Object is busy and can not be saved");

            object result = this;
            try
            {
                if (IsDirty || forceUpdate) result = await DataPortal.UpdateAsync((object)this);
            }
            catch (Exception ex)
            {
                OnSaved(null, ex, null);
                throw;
            }
            OnSaved(result, null, null);
            return result;
        }

        protected virtual void OnSaved(object newObject, Exception error, object userState) =>
            Saved?.Invoke(this, new SavedEventArgs(newObject, error, userState));

        Task<object> ISavable.SaveAsync() => SaveObjectAsync(false);

        Task<object> ISavable.SaveAsync(bool forceUpdate) => SaveObjectAsync(forceUpdate);

        /// <summary>Takes over the values and status of a saved copy of this object.</summary>
        internal void MergeFrom(BusinessBase source)
        {
            foreach (var property in PropertyInfoManager.GetRegisteredProperties(GetType()))
                if (source.Fields.FieldExists(property)) LoadValue(property, source.ReadValue(property));
            _isNew = source._isNew;
            _isDeleted = source._isDeleted;
            _isDirty = source._isDirty;
            if (!_isDirty) Fields.MarkClean();
            BusinessRules.CopyBrokenRules(source.BusinessRules);
            foreach (var property in PropertyInfoManager.GetRegisteredProperties(GetType())) OnPropertyChanged(property.Name);
            OnMetaPropertiesChanged();
        }

        #endregion
    }
}

namespace Csla
{
    /// <summary>An editable root or child object.</summary>
    [Serializable]
    public abstract class BusinessBase<T> : BusinessBase where T : BusinessBase<T>
    {
        protected static PropertyInfo<P> RegisterProperty<P>(PropertyInfo<P> info) => PropertyInfoManager.RegisterProperty(typeof(T), info);

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName) =>
            RegisterProperty(new PropertyInfo<P>(propertyName));

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName, string friendlyName) =>
            RegisterProperty(new PropertyInfo<P>(propertyName, friendlyName));

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName, string friendlyName, P defaultValue) =>
            RegisterProperty(new PropertyInfo<P>(propertyName, friendlyName, defaultValue));

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression) =>
            RegisterProperty<P>(PropertyInfoManager.GetName(propertyLambdaExpression));

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression, string friendlyName) =>
            RegisterProperty<P>(PropertyInfoManager.GetName(propertyLambdaExpression), friendlyName);

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression, string friendlyName, P defaultValue) =>
            RegisterProperty(PropertyInfoManager.GetName(propertyLambdaExpression), friendlyName, defaultValue);

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression, RelationshipTypes relationship) =>
            RegisterProperty(new PropertyInfo<P>(PropertyInfoManager.GetName(propertyLambdaExpression), null, typeof(T), relationship));

        public virtual T Clone() => (T)ObjectCloner.Clone(this);

        public async Task<T> SaveAsync() => (T)await SaveObjectAsync(false);

        public async Task<T> SaveAsync(bool forceUpdate) => (T)await SaveObjectAsync(forceUpdate);

        /// <summary>Saves the object and takes the saved values into this same instance.</summary>
        public async Task SaveAndMergeAsync()
        {
            var saved = await SaveAsync();
            if (!ReferenceEquals(saved, this)) MergeFrom(saved);
        }
    }

    /// <summary>A read-only object.</summary>
    [Serializable]
    public abstract class ReadOnlyBase<T> : ManagedObjectBase, IBusinessObject, INotifyBusy, IRuleHost where T : ReadOnlyBase<T>
    {
        private BusinessRules _businessRules;
        [NonSerialized] private bool _isBusy;

        [field: NonSerialized] public event BusyChangedEventHandler BusyChanged;
        [field: NonSerialized] public event EventHandler<ErrorEventArgs> UnhandledAsyncException;

        protected static PropertyInfo<P> RegisterProperty<P>(PropertyInfo<P> info) => PropertyInfoManager.RegisterProperty(typeof(T), info);

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName) =>
            RegisterProperty(new PropertyInfo<P>(propertyName));

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName, string friendlyName) =>
            RegisterProperty(new PropertyInfo<P>(propertyName, friendlyName));

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName, string friendlyName, P defaultValue) =>
            RegisterProperty(new PropertyInfo<P>(propertyName, friendlyName, defaultValue));

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression) =>
            RegisterProperty<P>(PropertyInfoManager.GetName(propertyLambdaExpression));

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression, string friendlyName) =>
            RegisterProperty<P>(PropertyInfoManager.GetName(propertyLambdaExpression), friendlyName);

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression, string friendlyName, P defaultValue) =>
            RegisterProperty(PropertyInfoManager.GetName(propertyLambdaExpression), friendlyName, defaultValue);

        public int Identity => NextIdentity();

        protected FieldDataManager FieldManager => Fields;

        protected BusinessRules BusinessRules
        {
            get
            {
                if (_businessRules == null) _businessRules = new BusinessRules();
                _businessRules.SetTarget(this);
                return _businessRules;
            }
        }

        protected virtual void AddBusinessRules() { }

        protected P GetProperty<P>(PropertyInfo<P> propertyInfo) => ReadProperty(propertyInfo);

        protected object GetProperty(IPropertyInfo propertyInfo) => ReadProperty(propertyInfo);

        public virtual bool IsSelfBusy => _isBusy || (_businessRules?.RunningAsyncRules ?? false);

        public virtual bool IsBusy => IsSelfBusy || Fields.IsBusy();

        protected void MarkBusy()
        {
            _isBusy = true;
            OnBusyChanged(new BusyChangedEventArgs("", true));
        }

        protected void MarkIdle()
        {
            _isBusy = false;
            OnBusyChanged(new BusyChangedEventArgs("", false));
        }

        protected virtual void OnBusyChanged(BusyChangedEventArgs args)
        {
            BusyChanged?.Invoke(this, args);
            OnPropertyChanged("IsBusy");
            OnPropertyChanged("IsSelfBusy");
        }

        protected virtual void OnUnhandledAsyncException(ErrorEventArgs error) => UnhandledAsyncException?.Invoke(this, error);

        public virtual T Clone() => (T)ObjectCloner.Clone(this);

        object IRuleHost.ReadValue(IPropertyInfo propertyInfo) => ReadValue(propertyInfo);

        void IRuleHost.RulesCompleted(IEnumerable<string> propertyNames)
        {
            foreach (var name in propertyNames) OnPropertyChanged(name);
        }

        void IRuleHost.RuleBusyChanged(string propertyName, bool busy) => OnBusyChanged(new BusyChangedEventArgs(propertyName, busy));

        void IRuleHost.InvokeAddBusinessRules() => AddBusinessRules();
    }

    /// <summary>A command object: carries values to the data portal's [Execute] method and back.</summary>
    [Serializable]
    public abstract class CommandBase<T> : ManagedObjectBase, IBusinessObject where T : CommandBase<T>
    {
        protected static PropertyInfo<P> RegisterProperty<P>(PropertyInfo<P> info) => PropertyInfoManager.RegisterProperty(typeof(T), info);

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName) =>
            RegisterProperty(new PropertyInfo<P>(propertyName));

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression) =>
            RegisterProperty<P>(PropertyInfoManager.GetName(propertyLambdaExpression));

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression, string friendlyName, P defaultValue) =>
            RegisterProperty(new PropertyInfo<P>(PropertyInfoManager.GetName(propertyLambdaExpression), friendlyName, defaultValue));

        public int Identity => NextIdentity();
    }

    /// <summary>A criteria object passed to the data portal.</summary>
    [Serializable]
    public abstract class CriteriaBase<T> : ManagedObjectBase where T : CriteriaBase<T>
    {
        protected static PropertyInfo<P> RegisterProperty<P>(PropertyInfo<P> info) => PropertyInfoManager.RegisterProperty(typeof(T), info);

        protected static PropertyInfo<P> RegisterProperty<P>(string propertyName) =>
            RegisterProperty(new PropertyInfo<P>(propertyName));

        protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambdaExpression) =>
            RegisterProperty<P>(PropertyInfoManager.GetName(propertyLambdaExpression));
    }
}
