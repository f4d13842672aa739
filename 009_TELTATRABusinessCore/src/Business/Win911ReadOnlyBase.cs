/*
 * Base class for read-only CSLA business objects identified by a Guid and carrying created date,
 * last-modified date and version. Instances are created or fetched through the data portal, and
 * those calls are wrapped by Run.Safe into a GenericResult. A fetch is turned into search criteria
 * and handed to BusinessHelper.Fetch with DalFactoryType; the returned data is then loaded by its
 * shape: a data reader, an instance of T, or any other object read as a DTO. Reader and DTO loads
 * share LoadFromSource, which converts each registered property and collects the ones it cannot
 * set. Deferred properties are kept in a static table shared by all instances of the same T and
 * are loaded only on request.
 */
using Csla;
using Csla.Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Business
{
	// ReSharper disable once InconsistentNaming

	[Serializable]
	public abstract class Win911ReadOnlyBase<T> : ReadOnlyBase<T>, IWin911ReadOnlyBase, IComparable, IComparable<T> where T : Win911ReadOnlyBase<T>
	{
		/// <summary>
		/// Maps each deferred property name to a loader that fills that property on a given
		/// instance. RegisterDeferredProperty fills it, and TryAdd keeps the first loader
		/// registered under a name. Being static in a generic class, there is one table per closed
		/// T.
		/// </summary>
		private static ConcurrentDictionary<string, Func<T, Task<GenericResult>>> DeferredPropertyLoaders { get; } = new ConcurrentDictionary<string, Func<T, Task<GenericResult>>>();

        /// <summary>
        /// Defines the DAL factory type (<see cref="System.Type.AssemblyQualifiedName"/>) to use for data access.
        /// </summary>
        /// <value><see cref="System.Type.AssemblyQualifiedName"/> DAL factory</value>
        /// <example>
        /// DalFactoryType = "TELTATRA.Providers.MsSql.Factory.RoleFactory, TELTATRA.Providers.MsSql"
        /// </example>
        public string DalFactoryType { get; protected set; }

        /// <summary>
        /// FriendlyName is the type name without its last four characters, with the camel case expanded.
        /// </summary>
        public static string FriendlyName => typeof(T).Name[..^4].ExpandCamelCase();

	    /// <summary>
	    /// The default Guid.Empty is what IsValid treats as "no id" unless AllowEmptyId is
	    /// overridden.
	    /// </summary>
	    public static PropertyInfo<Guid> IdProperty { get; } = RegisterProperty<Guid>(c => c.Id, TELTATRA.StringResourceCore.Resources.StringResources.FriendlyName_ID, Guid.Empty);

		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		public Guid Id
		{
			get => GetProperty(IdProperty);
			private set => LoadProperty(IdProperty, value);
		}

        public static PropertyInfo<DateTime> CreatedDateProperty { get; } = RegisterProperty<DateTime>(c => c.CreatedDate, TELTATRA.StringResourceCore.Resources.StringResources.FriendlyName_CreatedDate, DateTime.MinValue);

		public DateTime CreatedDate
		{
			get => GetProperty(CreatedDateProperty);
			private set => LoadProperty(CreatedDateProperty, value);
		}

        public static PropertyInfo<DateTime> LastModifiedDateProperty { get; } = RegisterProperty<DateTime>(c => c.LastModifiedDate, TELTATRA.StringResourceCore.Resources.StringResources.FriendlyName_LastModifiedDate, DateTime.MinValue);

		public DateTime LastModifiedDate
		{
			get => GetProperty(LastModifiedDateProperty);
			private set => LoadProperty(LastModifiedDateProperty, value);
		}

        public static PropertyInfo<int> VersionProperty { get; } = RegisterProperty<int>(c => c.Version, TELTATRA.StringResourceCore.Resources.StringResources.FriendlyName_Version, 0);

		public int Version
		{
			get => GetProperty(VersionProperty);
			private set => LoadProperty(VersionProperty, value);
		}

		/// <summary>
		/// Typed view of this instance, used to read overridable members and to pass to deferred
		/// value factories.
		/// </summary>
		protected T This => this as T;

	    public virtual bool IsEmpty
	    {
	        // True only when all three metadata values still hold their registered defaults
	        // (DateTime.MinValue, DateTime.MinValue, 0); Id plays no part in it.
	        get => CreatedDate == (DateTime)CreatedDateProperty.DefaultValue &&
	               LastModifiedDate == (DateTime)LastModifiedDateProperty.DefaultValue &&
		           Version == (int)VersionProperty.DefaultValue;
        }

		/// <summary>
		/// Gets a value indicating whether ID is valid. (ie. Id != Guid.Empty).
		/// </summary>
		/// <value><c>true</c> if this instance has valid guid; otherwise, <c>false</c>.</value>
		public virtual bool IsValid => !Guid.Empty.Equals(Id) || This.AllowEmptyId;
		/// <summary>
		/// Gets a value indicating whether this <see cref="IWin911ReadOnlyBase" /> is editable.
		/// </summary>
		/// <value><c>true</c> if editable; otherwise, <c>false</c>.</value>
		public bool IsEditable => false;
		/// <summary>
		/// Derived types return true so that an instance whose Id is Guid.Empty still counts as
		/// valid.
		/// </summary>
		public virtual bool AllowEmptyId => false;
		/// <summary>
		/// Gets a value indicating whether this instance is a read only object.
		/// </summary>
		/// <value><c>true</c> if read only; otherwise, <c>false</c>.</value>
		public bool IsReadOnly => true;

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public async Task<GenericResult> RefreshAsync()
        {
            // Fetches a fresh copy by the current Id. On failure that result is returned and this
            // instance is left as it was; on success the copy's values are loaded into this
            // instance.
            var result = await FetchAsync(Id);
            if (!result.Succeeded) return result;

            Load(result.Result);

            // Rules are re-run only on the client; a server-side refresh leaves them unchecked.
            if (ApplicationContext.ExecutionLocation == ApplicationContext.ExecutionLocations.Client) BusinessRules.CheckRules();

            return new GenericResult(true);
        }

        private readonly object _busyCounterLock = new object();
        /// <summary>
        /// Nesting depth for MarkBusy and MarkIdle, guarded by the lock. The base state changes
        /// only on the 0 to 1 and 1 to 0 transitions, so two MarkBusy calls followed by one
        /// MarkIdle leave the object busy.
        /// </summary>
        private int _busyCounter;

		protected void MarkBusy()
		{
			lock (_busyCounterLock)
			{
				_busyCounter++;
				if (_busyCounter == 1)
					base.MarkBusy();
			}
		}

		protected void MarkIdle()
		{
			lock (_busyCounterLock)
			{
				_busyCounter--;
				if (_busyCounter == 0)
					base.MarkIdle();
			}
		}

        /// <summary>
        /// Compares an object to this object.
        /// </summary>
        /// <param name="obj">The object to compare to this object.</param>
        /// <returns></returns>
        public virtual int CompareTo(object obj)
		{
			// A null argument sorts before this instance.
			if (obj == null) return 1;

			// An argument that is not a T becomes null through the cast and so also yields 1.
			return ReferenceEquals(this, obj) ? 0 : CompareTo(obj as T);
		}

		/// <summary>
		/// Compares b to this object.
		/// </summary>
		/// <remarks>The only properties compared are the business properties of <typeparamref name="T"/>.</remarks>
		/// <param name="other">The b.</param>
		/// <returns>0 on equality, otherwise the result of the first differing property comparison</returns>
		public virtual int CompareTo(T other)
		{
			if (null == other) return 1;

			// Properties are compared in the order the helper returns them, and the first
			// difference decides the result.
			foreach (PropertyInfo propertyInfo in BusinessHelper.GetBusinessPropertyInfos(typeof(T), false))
			{
				object value1 = propertyInfo.GetValue(this, null);
				object value2 = propertyInfo.GetValue(other, null);

				if (value1 is IComparable comparable)
				{
					if (0 == comparable.CompareTo(value2))
						continue;

					return comparable.CompareTo(value2);
				}

				// Unequal values that are not IComparable, including a null on this side, give -1
				// whichever instance is the receiver.
				if (!Equals(value1, value2)) return -1;
			}
			return 0;
		}

		protected static async Task<GenericResult<T>> CreateAsync() => await Run.Safe(DataPortal.CreateAsync<T>);
		public static async Task<GenericResult<T>> FetchAsync(Guid id) => await Run.Safe(() => DataPortal.FetchAsync<T>(id));
		public static async Task<GenericResult<T>> FetchAsync(SearchCriteria<T> criteria) => await Run.Safe(() => DataPortal.FetchAsync<T>(criteria));

		/// <summary>
		/// Creates a blank instance through the data portal and then copies matching DTO properties
		/// into it. A failed create is returned before the DTO is read.
		/// </summary>
		public static async Task<GenericResult<T>> CreateFromDto(object dto)
		{
			var result = await CreateAsync();
		    if (!result.Succeeded) return result;

			await LoadFromDto(dto, result.Result);
		    return result;
		}

		public static async Task LoadFromDto(object dto, T obj) => await obj.DoLoadFromDto(dto);

		/// <summary>
		/// Unlike LoadFromObject, this path does not call Read, so the caller must already have the
		/// reader on the row to load.
		/// </summary>
		public static async Task<GenericResult<T>> Load(SafeDataReader reader)
		{
			var result = await CreateAsync();
			if (!result.Succeeded) return result;

		    await Load(reader, result.Result);
		    return result;
		}

        public static async Task Load(SafeDataReader reader, T obj) => await obj.DoLoadFromDataReader(reader);
		
		public virtual void Load(T source)
		{
			if (null == source) return;

			// On the server the values are read from a clone of the source rather than from the
			// source itself.
			if (ApplicationContext.ExecutionLocation == ApplicationContext.ExecutionLocations.Server)
				source = source.Clone();

			// Includes inherited properties and uses LoadProperty, so no rules run during the
			// copy.
			foreach (var propertyInfo in BusinessHelper.GetBusinessIPropertyInfos(typeof(T), flattenHierarchy: true))
				LoadProperty(propertyInfo, source.GetProperty(propertyInfo));
		}

		#region Data Access

#pragma warning disable IDE0051 // Remove unused private members
        /// <summary>
        /// Leaves every property at its registered default.
        /// </summary>
        [Create]
		void Create()
		{
		}

		/// <summary>
		/// Data portal entry points only forward to the virtual PerformFetch overloads, which
		/// derived types can replace.
		/// </summary>
		[Fetch]
		protected async Task DataPortalFetch(Guid id)
		{
			await PerformFetch(id);
		}

		[Fetch]
		protected async Task DataPortalFetch(SearchCriteria<T> criteria)
		{
			await PerformFetch(criteria);
		}
#pragma warning restore IDE0051 // Remove unused private members

		protected virtual async Task PerformFetch(Guid id)
		{
			// A fetch by id becomes a single "=" criterion on IdProperty, so both fetch paths end
			// in the criteria overload.
			await PerformFetch(new SearchCriteria<T>(new SearchCriterion(IdProperty, id, "=")));
		}

		protected virtual async Task PerformFetch(SearchCriteria<T> criteria)
		{
			// Passes DalFactoryType, which derived types set through its protected setter.
			var data = await BusinessHelper.Fetch<T>(criteria, DalFactoryType);

			await LoadFromObject(data);
		}

		private async Task LoadFromObject(object obj)
		{
			// Null data leaves the instance at its defaults and raises no error.
			if (null == obj) return;

			switch (obj)
			{
				case IDataReader dr:
				{
					using var reader = new SafeDataReader(dr);
					// Only the first row is loaded; further rows are ignored and the reader is
					// disposed when the block ends.
					if (reader.Read()) await DoLoadFromDataReader(reader);

					break;
				}

				case T objT:
				{
					Load(objT);

					break;
				}

				default:
				{
					// Any other object is treated as a DTO and read by matching property names.
					await DoLoadFromDto(obj);

					break;
				}
			}
		}

        /// <summary>
        /// By default, any property that could not be loaded stops the load with
        /// NotSupportedException naming those properties; a null or empty dictionary passes.
        /// Derived types override this to load child objects or values that could not be converted.
        /// </summary>
        protected virtual Task LoadSkippedProperties(Dictionary<string, object> skipped)
        {
            if (null != skipped && skipped.Count > 0)
            {
                throw new NotSupportedException(
                    string.Format(
                        StringResources.Error_LoadSkippedPropertiesNotSupportedException,
                        Environment.NewLine,
                        This.GetType().Name,
                        string.Join(", ", skipped.Select(item => item.Key))));
            }

            return Task.CompletedTask;
        }

        protected async Task DoLoadFromDto(object dto)
        {
            if (null == dto) throw new ArgumentNullException(nameof(dto));

            // The getter ignores the business-object flag, so child objects are read from the DTO
            // too and their raw values end up in the skipped set.
            await LoadFromSource(
                valueGetter:
                (propertyInfo, isBusinessObject) =>
                {
                    object value = propertyInfo.DefaultValue;
                    try
                    {
                        var pi = dto.GetType().GetProperty(propertyInfo.Name);
                        // A DTO without a property of that name leaves the registered default;
                        // reflection errors are logged and the default is kept.
                        if (null != pi) value = pi.GetValue(dto, null);
                    }
                    catch (Exception ex)
                    {
                       Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
                    }

                    return value;
                });
        }


        protected async Task DoLoadFromDataReader(SafeDataReader reader)
        {
            if (null == reader) throw new ArgumentNullException(nameof(reader));
            await LoadFromSource(
                valueGetter:
                (propertyInfo, isBusinessObject) =>
                {
                    // Child business objects get null here, so they appear as skipped with a null
                    // value and must be loaded by LoadSkippedProperties.
                    if (isBusinessObject) return null; // Let the business object load its own stuff

                    object value = propertyInfo.DefaultValue;
                    try
                    {
                        // Reads the column named after the property; a missing or unreadable
                        // column is logged and the default is used.
                        value = reader.GetValue(propertyInfo.Name);
                    }
				    catch (Exception ex)
				    {
				        Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
				    }

				    return value;
                });
        }

	    protected async Task LoadFromSource(Func<IPropertyInfo, bool, object> valueGetter)
	    {
	        var skipped = new Dictionary<string, object>();

	        foreach (var propertyInfo in BusinessHelper.GetBusinessIPropertyInfos(typeof(T), flattenHierarchy: true))
	        {
	            // A registered property with no CLR property of that name on T goes to SetValue,
	            // which throws ArgumentException for it.
	            var pi = typeof(T).GetProperty(propertyInfo.Name);
                if (null != pi && BusinessHelper.IsBusinessObject(pi))
                {
                    skipped.Add(pi.Name, valueGetter((IPropertyInfo)propertyInfo, true));
                    continue;
                }

                SetValue(propertyInfo, valueGetter((IPropertyInfo)propertyInfo, false), ref skipped);
			}

            // Deferred properties are dropped from the skipped set so they don't trip
            // LoadSkippedProperties; they load later on request.
            foreach (var deferredLoader in DeferredPropertyLoaders)
            {
                if (skipped.ContainsKey(deferredLoader.Key))
                {
                    skipped.Remove(deferredLoader.Key);
                }
            }

            await LoadSkippedProperties(skipped);

	        // Unlike RefreshAsync, rules are checked here wherever the code runs.
	        BusinessRules.CheckRules();
	    }

		private void SetValue(IPropertyInfo property, object value, ref Dictionary<string, object> skipped)
		{
			// Null becomes the default before conversion, so a null column or DTO value loads as
			// that default.
			if (null == value) value = property.DefaultValue;
			if (null == skipped) skipped = new Dictionary<string, object>();

			var info = typeof(T).GetProperty(property.Name);

			if (null == info) throw new ArgumentException(@"The specified IPropertyInfo does not belong to object " + typeof(T).Name + @"!!");

			// If conversion fails, a warning is logged and the raw value is kept in skipped for
			// LoadSkippedProperties.
			if (ObjectConverter.TryConvertObjectToType(value, property.Type, out var convertedValue))
			{
				LoadProperty(property, convertedValue);
			}
			else
			{
				Logger.Log(LogType.Warning, 0, (int)LogEvent.GENERALMESSAGE, "Skipping property [" + property.Name + "]");
				skipped.Add(info.Name, value);
			}
		}

        #endregion Data Access

        /// <summary>
        /// Wraps a plain PropertyInfo with its value factory, registers it with CSLA, and records a
        /// loader under its name that calls LoadDeferredProperty on the given instance.
        /// </summary>
        protected static DeferredPropertyInfo<TValue> RegisterDeferredProperty<TValue>(string name, Func<T, Task<TValue>> valueFactoryDelegate)
        {
            var lazyProperty = new DeferredPropertyInfo<TValue>(new PropertyInfo<TValue>(name), valueFactoryDelegate);
            RegisterProperty(lazyProperty);
            DeferredPropertyLoaders.TryAdd(lazyProperty.Name, async businessObject => await ((T)businessObject).LoadDeferredProperty(lazyProperty));
            return lazyProperty;
        }

        public class DeferredPropertyInfo<TValue> : DeferredPropertyInfo<T, TValue>
        {
            public DeferredPropertyInfo(PropertyInfo<TValue> propertyInfo, Func<T, Task<TValue>> valueFactoryDelegate) : base(propertyInfo, valueFactoryDelegate)
            {
            }
        }

        /// <summary>
        /// A property counts as loaded once a field exists for it, even if the value stored there
        /// is the default.
        /// </summary>
        public bool IsDeferredPropertyLoaded<TValue>(DeferredPropertyInfo<TValue> deferredPropertyInfo) => FieldManager.FieldExists(deferredPropertyInfo);

        public async Task<GenericResult> LoadDeferredProperties()
        {
            // Starts the loader of every registered deferred property on this instance at once and
            // waits for all of them; failures are merged by AppendFailed.
            var tasks = DeferredPropertyLoaders.Select(loader => loader.Value(This)).ToList();
            var results = await Task.WhenAll(tasks);
            return results.AppendFailed();
        }

        public async Task<GenericResult<TValue>> LoadDeferredProperty<TValue>(DeferredPropertyInfo<TValue> deferredPropertyInfo)
        {
            try
            {
                // A property that is already loaded returns its stored value without calling the
                // factory again.
                if (IsDeferredPropertyLoaded(deferredPropertyInfo)) return new GenericResult<TValue>(GetProperty(deferredPropertyInfo));
                var newValue = await deferredPropertyInfo.ValueFactoryDelegate(This);
                LoadProperty(deferredPropertyInfo, newValue);
                return new GenericResult<TValue>(GetProperty(deferredPropertyInfo));
            }
            catch (Exception ex)
            {
                // A factory exception becomes a failed result naming the property; nothing is
                // stored, so the next call runs the factory again.
                var resultMessage = $"Error loading property {deferredPropertyInfo.FriendlyName}: {ex.Message}";
                Helpers.Logger.LogException(ex, 0, resultMessage);
                return new GenericResult<TValue>(false, resultMessage);
            }
        }

        protected TValue GetProperty<TValue>(DeferredPropertyInfo<TValue> deferredPropertyInfo)
        {
            // Reading a deferred property that has not been loaded returns its default and does
            // not start a load.
            if (!IsDeferredPropertyLoaded(deferredPropertyInfo)) return deferredPropertyInfo.DefaultValue;
            return base.GetProperty<TValue>(deferredPropertyInfo);
        }
    }
}
