/*
 * The editable business object base of the TELTATRA modules (the editable sibling of
 * Win911ReadOnlyBase). It registers the common Id, CreatedDate, LastModifiedDate and Version
 * properties and runs the data portal operations through the data access layer that DalFactoryType
 * names (via BusinessHelper): create, fetch by id or criteria, insert, update and delete, as a root
 * object or as a child. Fetched data (a data reader, a DTO or an object of the same type) is loaded
 * property by property; properties that cannot be loaded are handed to LoadSkippedProperties.
 * Subclasses hook in through PerformCreate/Fetch/Insert/Update, MakeChildrenNew and
 * UpdateChildAssociations. The broken-rule members serve view models that track an object tree.
 */
using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Rules;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Business
{
    /// <summary>
    /// The self-referencing constraint lets the static factories, This, Load and CompareTo(T) work
    /// with the concrete subclass type rather than the base.
    /// </summary>
    [Serializable]
    public abstract class Win911BusinessBase<T> : BusinessBase<T>, IWin911BusinessBase, IComparable<T> where T : Win911BusinessBase<T>
    {
        /// <summary>
        /// Not serialized and not undoable, so a copy that comes back from the data portal starts
        /// with false, and an undo never restores it; propagation has to be switched on again on
        /// that copy.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private bool _areBrokenRulesPropagated;

        /// <summary>
        /// Plain field, not a managed property; it is only read while the object is not a child of
        /// an IWin911BusinessObject parent.
        /// </summary>
        private string _dalFactoryType;

        /// <summary>
        /// The default Guid.Empty counts as invalid in IsValid unless AllowEmptyId is overridden to
        /// true.
        /// </summary>
        public static PropertyInfo<Guid> IdProperty { get; } = RegisterProperty<Guid>(c => c.Id, StringResources.FriendlyName_ID, Guid.Empty);

        public Guid Id
        {
            get => GetProperty(IdProperty);
            // LoadProperty sets the value without running rules or authorization, so assigning Id
            // does not mark a rule check.
            protected set => LoadProperty(IdProperty, value);
        }

        public static PropertyInfo<DateTime> CreatedDateProperty { get; } = RegisterProperty<DateTime>(c => c.CreatedDate, StringResources.FriendlyName_CreatedDate, DateTime.MinValue);

        public DateTime CreatedDate
        {
            get => GetProperty(CreatedDateProperty);
            protected set => LoadProperty(CreatedDateProperty, value);
        }

        public static PropertyInfo<DateTime> LastModifiedDateProperty { get; } = RegisterProperty<DateTime>(c => c.LastModifiedDate, StringResources.FriendlyName_LastModifiedDate, DateTime.MinValue);

        public DateTime LastModifiedDate
        {
            get => GetProperty(LastModifiedDateProperty);
            protected set => LoadProperty(LastModifiedDateProperty, value);
        }

        public static PropertyInfo<int> VersionProperty { get; } = RegisterProperty<int>(c => c.Version, StringResources.FriendlyName_Version, 0);

        public int Version
        {
            get => GetProperty(VersionProperty);
            protected set => LoadProperty(VersionProperty, value);
        }

        protected T This => (T)this;

        /// <summary>
        /// The DAL factory this object uses; a child uses its parent's.
        /// </summary>
        public virtual string DalFactoryType
        {
            // Resolves up the parent chain: a grandchild asks its parent, which asks the root, so
            // only the root's own value counts and setting it on an attached child has no effect.
            get => IsChild && Parent is IWin911BusinessObject parent ? parent.DalFactoryType : _dalFactoryType;
            protected set => _dalFactoryType = value;
        }

        /// <summary>
        /// Id is not part of the test; an object straight after PerformCreate or after MakeNew
        /// without keeping values is empty even though it has a new Id.
        /// </summary>
        public virtual bool IsEmpty =>
            CreatedDate == (DateTime)CreatedDateProperty.DefaultValue &&
            LastModifiedDate == (DateTime)LastModifiedDateProperty.DefaultValue &&
            Version == (int)VersionProperty.DefaultValue;

        public virtual bool AllowEmptyId => false;

        /// <summary>
        /// Adds an Id check to CSLA's own validity: with no broken rules but Id Guid.Empty and
        /// AllowEmptyId false, the object is still invalid.
        /// </summary>
        public override bool IsValid => base.IsValid && (!Guid.Empty.Equals(Id) || AllowEmptyId);

        public bool IsReadOnly => false;

        public bool IsEditable => true;

        /// <summary>
        /// Only reports async rules; IsBusy, which WaitUntilNotBusy polls, can also be true for
        /// other busy states of the object or its children.
        /// </summary>
        public bool IsRuleRunning => BusinessRules.RunningAsyncRules;

        /// <summary>
        /// Seconds WaitUntilNotBusy waits for running async rules.
        /// </summary>
        public int AsyncRuleTimeout { get; set; } = 30;

        #region Broken rules of the object tree

        /// <summary>
        /// Handlers are not serialized, so subscribers must attach again to the object a save
        /// returns.
        /// </summary>
        [field: NonSerialized]
        [field: NotUndoable]
        public event EventHandler<BrokenRulesChangedArgs> BrokenRulesChanged;

        /// <summary>
        /// The getter reads only this object; the setter pushes the value to each loaded child, and
        /// each child's setter does the same, so one assignment at the root covers the whole tree.
        /// </summary>
        public virtual bool AreBrokenRulesPropagated
        {
            get => _areBrokenRulesPropagated;
            set
            {
                _areBrokenRulesPropagated = value;
                foreach (var child in ChildBrokenRules)
                {
                    child.AreBrokenRulesPropagated = value;
                }
            }
        }

        /// <summary>
        /// Recomputed on every enumeration; properties whose field was never loaded are skipped,
        /// and OfType drops nulls and values that do not track broken rules.
        /// </summary>
        private IEnumerable<IGetAllBrokenRules> ChildBrokenRules =>
            BusinessHelper.GetBusinessIPropertyInfos(typeof(T)).Where(p => FieldManager.FieldExists(p)).Select(p => ReadProperty(p)).OfType<IGetAllBrokenRules>();

        public void SuppressBusinessRules(bool supp)
        {
            // Affects this object only; children keep checking their rules.
            BusinessRules.SuppressRuleChecking = supp;
        }

        public virtual void CheckAllRules()
        {
            // Order: own rules, then each child subtree depth first, then one BrokenRulesUpdated
            // event from this object (raised only if propagation is on).
            BusinessRules.CheckRules();
            foreach (var child in ChildBrokenRules)
            {
                child.CheckAllRules();
            }

            OnBrokenRulesChanged(new BrokenRulesChangedArgs(this, ObjectTreeChangeType.BrokenRulesUpdated));
        }

        public virtual List<IWin911BusinessBase> GetInvalidObjectTree()
        {
            var invalid = new List<IWin911BusinessBase>();
            // Uses IsSelfValid, so a parent whose own rules pass is not listed just because a
            // child is invalid; the child appears through the recursion instead.
            if (!IsSelfValid)
            {
                invalid.Add(this);
            }

            foreach (var child in ChildBrokenRules)
            {
                invalid.AddRange(child.GetInvalidObjectTree());
            }

            return invalid;
        }

        public virtual List<IWin911BusinessBase> GetObjectTree()
        {
            // Pre-order list: this object first, then each child subtree in property order.
            var tree = new List<IWin911BusinessBase> { this };
            foreach (var child in ChildBrokenRules)
            {
                tree.AddRange(child.GetObjectTree());
            }

            return tree;
        }

        /// <summary>Waits until no async rule runs; throws TimeoutException after AsyncRuleTimeout seconds.</summary>
        public async Task WaitUntilNotBusy()
        {
            var timeout = TimeSpan.FromSeconds(AsyncRuleTimeout);
            // UTC keeps the elapsed time correct across local clock changes; with the default 30
            // seconds the loop polls every 10 ms, and with a timeout of 0 it throws after the
            // first delay if still busy.
            var start = DateTime.UtcNow;
            while (IsBusy)
            {
                if (DateTime.UtcNow - start > timeout)
                {
                    throw new TimeoutException($"Async rules still ran after {AsyncRuleTimeout} seconds");
                }

                await Task.Delay(10);
            }
        }

        public BrokenRulesCollection RebuildAllBrokenRules()
        {
            // Rechecks the whole tree, but GetBrokenRules returns only this object's broken rules,
            // not those of its children.
            CheckAllRules();
            return GetBrokenRules();
        }

        protected virtual void OnBrokenRulesChanged(BrokenRulesChangedArgs e)
        {
            // The flag starts false, so nothing is raised until a view model sets
            // AreBrokenRulesPropagated.
            if (AreBrokenRulesPropagated)
            {
                BrokenRulesChanged?.Invoke(this, e);
            }
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // The base call runs the property's rules and marks the object dirty first, so
            // listeners see the updated rules; the event fires on every change, whether or not a
            // rule result changed.
            base.PropertyHasChanged(property);
            OnBrokenRulesChanged(new BrokenRulesChangedArgs(this, ObjectTreeChangeType.BrokenRulesUpdated));
        }

        #endregion

        #region Object state

        /// <summary>
        /// Makes the protected CSLA method public, so callers can mark the object deleted without
        /// calling Delete.
        /// </summary>
        public new void MarkDeleted() => base.MarkDeleted();

        /// <summary>
        /// Turns this object into a new one (for a copy): a new id, and unless all values are kept,
        /// no dates and version.
        /// </summary>
        public void MakeNew(bool keepAllPropertyValues = false) => MakeNew(Guid.NewGuid(), keepAllPropertyValues);

        public void MakeNew(Guid newId, bool keepAllPropertyValues = false)
        {
            // Dates and version go back to their defaults, so IsEmpty becomes true; MarkNew comes
            // last, so the next save runs the insert path instead of update.
            LoadProperty(IdProperty, newId);
            if (!keepAllPropertyValues)
            {
                LoadProperty(CreatedDateProperty, CreatedDateProperty.DefaultValue);
                LoadProperty(LastModifiedDateProperty, LastModifiedDateProperty.DefaultValue);
                LoadProperty(VersionProperty, VersionProperty.DefaultValue);
            }

            MakeChildrenNew(keepAllPropertyValues);
            MarkNew();
        }

        /// <summary>
        /// Does nothing here; a subclass with children must override it, or the children keep their
        /// old ids and state.
        /// </summary>
        protected virtual void MakeChildrenNew(bool keepAllPropertyValues = false)
        {
        }

        /// <summary>
        /// Sets the parent ids of the children before they are saved.
        /// </summary>
        protected virtual void UpdateChildAssociations()
        {
        }

        public virtual int CompareTo(object obj)
        {
            if (obj == null) return 1;

            // An obj that is not a T turns into null through the cast and so compares as greater
            // (1).
            return ReferenceEquals(this, obj) ? 0 : CompareTo(obj as T);
        }

        public virtual int CompareTo(T other)
        {
            if (other == null) return 1;

            // The first property that differs decides: with equal earlier properties and Version 3
            // against 5, int.CompareTo gives a negative result; a non-comparable value that
            // differs gives -1 in either direction, and two nulls count as equal.
            foreach (var propertyInfo in BusinessHelper.GetBusinessPropertyInfos(typeof(T), false))
            {
                var value1 = propertyInfo.GetValue(this, null);
                var value2 = propertyInfo.GetValue(other, null);

                if (value1 is IComparable comparable)
                {
                    if (0 == comparable.CompareTo(value2)) continue;

                    return comparable.CompareTo(value2);
                }

                if (!Equals(value1, value2)) return -1;
            }

            return 0;
        }

        #endregion

        #region Factory methods

        /// <summary>
        /// The parameterless create is RunLocal and stays on the client; the id overload goes to
        /// the server.
        /// </summary>
        public static async Task<GenericResult<T>> CreateAsync() => await Run.Safe(() => DataPortal.CreateAsync<T>());

        public static async Task<GenericResult<T>> CreateAsync(Guid id) => await Run.Safe(() => DataPortal.CreateAsync<T>(id));

        public static async Task<GenericResult<T>> FetchAsync(Guid id) => await Run.Safe(() => DataPortal.FetchAsync<T>(id));

        public static async Task<GenericResult<T>> FetchAsync(SearchCriteria<T> criteria) => await Run.Safe(() => DataPortal.FetchAsync<T>(criteria));

        /// <summary>
        /// Creates an object and loads it from a DTO.
        /// </summary>
        public static async Task<GenericResult<T>> CreateFromDtoAsync(object dto)
        {
            var result = await CreateAsync();
            // A failed create is returned as it is, so callers get that failure instead of an
            // exception.
            if (!result.Succeeded) return result;

            // Marked old before loading, so the object counts as an existing record and a later
            // save runs the update path.
            result.Result.MarkOld();
            var loaded = await Run.Safe(async () =>
            {
                // LoadFromObject picks the loader by type: a data reader, an object of type T, or
                // any other object read by property name.
                await result.Result.LoadFromObject(dto);
                return result.Result;
            });

            return loaded;
        }

        /// <summary>
        /// Creates an object and loads it from the current row of a data reader.
        /// </summary>
        public static async Task<GenericResult<T>> LoadAsync(SafeDataReader reader, string dalFactoryType)
        {
            // The reader must already be on a row; unlike LoadFromObject, nothing here calls Read.
            var result = await CreateAsync();
            if (!result.Succeeded) return result;

            // Set before loading, so the object and every child that reads it through its parent
            // use this DAL for later operations.
            result.Result.DalFactoryType = dalFactoryType;
            result.Result.MarkOld();
            return await Run.Safe(async () =>
            {
                await result.Result.DoLoadFromDataReader(reader);
                return result.Result;
            });
        }

        public async Task<GenericResult> RefreshAsync()
        {
            var result = await FetchAsync(Id);
            // On a failed fetch the failure is returned and this object keeps its current values.
            if (!result.Succeeded) return result;

            // Values are copied with Load, which neither calls MarkOld nor MarkClean, and the
            // rules are then rechecked once.
            Load(result.Result);
            BusinessRules.CheckRules();

            return new GenericResult(true);
        }

        public async Task<GenericResult<object>> FetchNewInstance()
        {
            // Returns a separate instance; this object is not changed.
            var result = await FetchAsync(Id);
            return new GenericResult<object>(result) { Result = result.Result };
        }

        /// <summary>
        /// Deletes this (root) object through the data portal.
        /// </summary>
        public async Task DeleteAsync()
        {
            // Delete marks the root for deletion, so SaveAsync routes to DataPortalDeleteSelf and
            // PerformDelete(Id); the object SaveAsync returns is not kept.
            Delete();
            await SaveAsync();
        }

        public virtual void Load(T source)
        {
            // A null source leaves every value unchanged.
            if (null == source) return;

            foreach (var propertyInfo in BusinessHelper.GetBusinessIPropertyInfos(typeof(T)))
            {
                // ReadProperty bypasses authorization on the source, so properties the caller
                // could not read are copied as well.
                LoadProperty(propertyInfo, source.ReadProperty(propertyInfo));
            }
        }

        #endregion

        #region Data portal operations

#pragma warning disable IDE0051 // Called by the data portal
        /// <summary>
        /// RunLocal makes this create run on the client without a server round trip.
        /// </summary>
        [RunLocal]
        [Create]
        protected async Task DataPortalCreate() => await PerformCreate();

        // runs on the server: a subclass may fill the new object from server-side services (InfoEdit reads the licence)
        [Create]
        protected async Task DataPortalCreate(Guid id) => await PerformCreate(id);

        [Fetch]
        protected async Task DataPortalFetch(Guid id) => await PerformFetch(id);

        [Fetch]
        protected async Task DataPortalFetch(SearchCriteria<T> criteria) => await PerformFetch(criteria);

        [Insert]
        protected async Task DataPortalInsert() => await PerformInsert();

        [Update]
        protected async Task DataPortalUpdate() => await PerformUpdate();

        /// <summary>
        /// Used by SaveAsync on a root marked deleted, such as from DeleteAsync; the Guid overload
        /// below serves a delete by id.
        /// </summary>
        [DeleteSelf]
        protected async Task DataPortalDeleteSelf() => await PerformDelete(Id);

        [Delete]
        protected async Task DataPortalDelete(Guid id) => await PerformDelete(id);

        /// <summary>
        /// Child operations have no fetch by id; a child is fetched only by criteria.
        /// </summary>
        [CreateChild]
        protected async Task ChildCreate() => await PerformCreate();

        [FetchChild]
        protected async Task ChildFetch(SearchCriteria<T> criteria) => await PerformFetch(criteria);

        [InsertChild]
        protected async Task ChildInsert() => await PerformInsert();

        [UpdateChild]
        protected async Task ChildUpdate() => await PerformUpdate();

        [DeleteSelfChild]
        protected async Task ChildDeleteSelf() => await PerformDelete(Id);
#pragma warning restore IDE0051

        protected virtual Task PerformCreate()
        {
            // A fresh random Id makes IsValid pass, and checking the rules shows the new object's
            // broken rules at once; overrides should call this base to keep both.
            LoadProperty(IdProperty, Guid.NewGuid());
            BusinessRules.CheckRules();
            return Task.CompletedTask;
        }

        protected virtual async Task PerformCreate(Guid id)
        {
            // Order matters: the base create sets a random Id, which is then replaced; rules are
            // not run again for the given id.
            await PerformCreate();
            LoadProperty(IdProperty, id);
        }

        protected virtual async Task PerformFetch(Guid id)
        {
            await PerformFetch(new SearchCriteria<T>(new SearchCriterion(IdProperty, id, "=")));
        }

        protected virtual async Task PerformFetch(SearchCriteria<T> criteria)
        {
            // Whatever the DAL returns goes to LoadFromObject; if it returns null nothing is
            // loaded, Id stays Guid.Empty and IsValid is false.
            var data = await BusinessHelper.Fetch<T>(criteria, DalFactoryType);

            await LoadFromObject(data);
        }

        protected virtual async Task PerformInsert()
        {
            // Children receive their parent ids first, then this object is written, then
            // FieldManager saves the children through their child data portal methods.
            UpdateChildAssociations();
            await BusinessHelper.DoInsert(This, DalFactoryType);
            FieldManager.UpdateChildren();
        }

        protected virtual async Task PerformUpdate()
        {
            UpdateChildAssociations();
            await BusinessHelper.DoUpdate(This, DalFactoryType);
            FieldManager.UpdateChildren();
        }

        protected virtual async Task PerformDelete(Guid id)
        {
            // Deletes by an Id equality criterion, the same form as the fetch by id.
            await BusinessHelper.DoDelete<T>(new SearchCriteria<T>(new SearchCriterion(IdProperty, id, "=")), DalFactoryType);
        }

        #endregion

        #region Loading

        private async Task LoadFromObject(object obj)
        {
            switch (obj)
            {
                case null:
                    return;
                case IDataReader dr:
                {
                    // Only the first row is read; an empty result loads nothing, and the wrapper
                    // is disposed when this case ends.
                    using var reader = new SafeDataReader(dr);
                    if (reader.Read()) await DoLoadFromDataReader(reader);

                    break;
                }

                case T objT:
                    Load(objT);
                    break;
                default:
                    await DoLoadFromDto(obj);
                    break;
            }
        }

        protected virtual Task LoadSkippedProperties(Dictionary<string, object> skipped)
        {
            // An empty or null dictionary passes; otherwise every skipped name is listed in the
            // exception. Because LoadFromSource always puts child business object properties here,
            // a type with such properties must override this or each load throws.
            if (null != skipped && skipped.Count > 0)
            {
                throw new NotSupportedException(
                    string.Format(
                        StringResources.Error_LoadSkippedPropertiesNotSupportedException,
                        Environment.NewLine,
                        GetType().Name,
                        string.Join(", ", skipped.Select(item => item.Key))));
            }

            return Task.CompletedTask;
        }

        protected async Task DoLoadFromDto(object dto)
        {
            if (null == dto) throw new ArgumentNullException(nameof(dto));

            await LoadFromSource((propertyInfo, isBusinessObject) =>
            {
                // Matches the DTO property by exact, case-sensitive name; a missing one yields the
                // property default. For child business objects the DTO's value is passed on
                // unchanged.
                var pi = dto.GetType().GetProperty(propertyInfo.Name);
                return null != pi ? pi.GetValue(dto, null) : propertyInfo.DefaultValue;
            });
        }

        protected async Task DoLoadFromDataReader(SafeDataReader reader)
        {
            if (null == reader) throw new ArgumentNullException(nameof(reader));

            await LoadFromSource((propertyInfo, isBusinessObject) =>
            {
                // Child objects get null in the skipped dictionary, so an override has to load
                // them itself.
                if (isBusinessObject) return null; // the child loads its own data

                try
                {
                    return reader.GetValue(propertyInfo.Name);
                }
                catch (Exception ex)
                {
                    // A missing or unreadable column is logged and the default used, so one bad
                    // column does not stop the load.
                    Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
                    return propertyInfo.DefaultValue;
                }
            });
        }

        /// <summary>
        /// Loads every business property from a value source; child business objects and values
        /// that cannot be converted go to LoadSkippedProperties.
        /// </summary>
        protected virtual async Task LoadFromSource(Func<IPropertyInfo, bool, object> valueGetter)
        {
            var skipped = new Dictionary<string, object>();

            foreach (var propertyInfo in BusinessHelper.GetBusinessIPropertyInfos(typeof(T)))
            {
                // A property with no matching CLR property on T is loaded as a plain value.
                var pi = typeof(T).GetProperty(propertyInfo.Name);
                if (null != pi && BusinessHelper.IsBusinessObject(pi))
                {
                    skipped.Add(pi.Name, valueGetter(propertyInfo, true));
                    continue;
                }

                // Null becomes the default, e.g. a null Version loads as 0; a value that cannot be
                // converted to the property type is logged and skipped instead of loaded.
                var value = valueGetter(propertyInfo, false) ?? propertyInfo.DefaultValue;
                if (ObjectConverter.TryConvertObjectToType(value, propertyInfo.Type, out var convertedValue))
                {
                    LoadProperty(propertyInfo, convertedValue);
                }
                else
                {
                    Logger.Log(LogType.Warning, 0, (int)LogEvent.GENERALMESSAGE, "Skipping property [" + propertyInfo.Name + "]");
                    skipped.Add(propertyInfo.Name, value);
                }
            }

            // Skipped values are handled after all plain values are loaded, so an override can
            // rely on them.
            await LoadSkippedProperties(skipped);

            // Rules run once for the whole load rather than per property.
            BusinessRules.CheckRules();
        }

        #endregion
    }
}
