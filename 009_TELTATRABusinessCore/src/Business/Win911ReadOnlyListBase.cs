using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Csla;
using TELTATRA.BusinessCore.Enumerations;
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
    /// The abstract list collecion base for objects that are read only.  This is a generic base class.
    /// </summary>
    /// <typeparam name="TCollection">The type of the collection this will be.</typeparam>
    /// <typeparam name="TObject">The type of children that the collection will contain.</typeparam>
    /// <seealso cref="Win911ReadOnlyBase{TObject}" />
    [Serializable]
    public abstract class Win911ReadOnlyListBase<TCollection, TObject> : ReadOnlyListBase<TCollection, TObject>, IWin911BusinessObjectCollection<TObject>, IWin911BusinessObjectCollection, IReadOnly
        where TCollection : Win911ReadOnlyListBase<TCollection, TObject>, IWin911BusinessObjectCollection<TObject>
        where TObject : Win911ReadOnlyBase<TObject>
    {
        #region DAL

        /// <summary>
        /// Store the DAL for the collection globally here.
        /// </summary>
        // ReSharper disable StaticMemberInGenericType
        protected static internal string _dalFactoryType;

        /// <summary>
        /// Gets the type of the dal factory.
        /// </summary>
        /// <value>The type of the dal factory.</value>
        public virtual string DalFactoryType => _dalFactoryType;

        #endregion

        #region Properties

        /// <summary>
        /// A helper to do some of the common list heavy lifting.
        /// </summary>
        private Win911ListHelper<TCollection, TObject> _helper;

        /// <summary>
        /// Gets a value indicating whether this instance is full collection.
        /// </summary>
        /// <value><c>true</c> if this instance is full collection; otherwise, <c>false</c>.</value>
        public bool IsFullCollection
        {
            get { return Helper.IsFullCollection; }
            set { Helper.IsFullCollection = value; }
        }

        /// <summary>
        /// Gets the last update time.
        /// </summary>
        /// <value>The last update time.</value>
        public DateTime LastUpdateTime
        {
            get { return !this.Any() ? new DateTime(2000, 1, 1) : this.Max(t => t.LastModifiedDate); }
        }

        /// <summary>
        /// Gets the private Helper property.
        /// </summary>
        /// <value><see cref="Win911ListHelper{TCollection, TObject}"/>Teltatra list helper.</value>
        private Win911ListHelper<TCollection, TObject> Helper => _helper ??= CreateHelper();

        /// <summary>
        /// Gets a value indicating whether this instance is self busy.
        /// </summary>
        /// <value>true</value>
        public override bool IsSelfBusy => base.IsSelfBusy & !IsFullCollection;

        async Task<GenericResult<IWin911BusinessObjectCollection>> IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>.FetchAllAsync()
        {
            var all = await FetchAllAsync();
            return new GenericResult<IWin911BusinessObjectCollection>(all) { Result = all.Result };
        }

        #endregion

        #region Functions

        /// <summary>
        /// Refreshes the list from the database again.
        /// </summary>
        /// <returns>An awaitable task.</returns>
        public async Task RefreshAsync()
        {
            await Helper.RefreshAsync();
        }

        /// <summary>
        /// Refreshes the specified ids.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns>An awaitable task.</returns>
        public async Task RefreshAsync(List<Guid> ids)
        {
            await Helper.RefreshAsync(ids);
        }

        /// <summary>
        /// Adds a range to the list, but only if it doesn't already exist in the collection.
        /// </summary>
        /// <param name="range">The range of children to be added.</param>
        public void AddRange(IEnumerable<TObject> range)
        {
            if (IsReadOnly)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentException("This collection is Read Only and cannot be appended in its current state.");
            }

            var ids = this.Select(i => i.Id);
            base.AddRange(range.Where(q => !ids.Contains(q.Id)));
        }

        /// <summary>
        /// Combines two lists without raising events.
        /// </summary>
        /// <param name="lists">The lists.</param>
        /// <returns>A <see cref="TCollection" /> combined from the passed in lists.</returns>
        public static TCollection Aggregate(TCollection[] lists)
        {
            if (lists == null || !lists.Any()) { return default; }
            var result = (TCollection)lists[0].Clone();
            result.Helper.RunWithPropertiesDisabled(() =>
            {
                foreach (var list in lists)
                {
                    result.AddRange(list);
                }
            });

            return result;
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>An integer showing the comparison results.</returns>
        public virtual int CompareTo(object obj)
        {
            return Helper.CompareTo(obj);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>An integer showing the comparison results.</returns>
        public virtual int CompareTo(TCollection other)
        {
            return Helper.CompareTo(other);
        }

        /// <summary>
        /// Occurs when [page completed].
        /// </summary>
        public event EventHandler<PageCompletedEventArgs> PageCompleted
        {
            add { Helper.PageCompleted += value; }
            remove { Helper.PageCompleted -= value; }
        }

        /// <summary>
        /// Occurs when [fetch completed].
        /// </summary>
        public event EventHandler<PageCompletedEventArgs> FetchCompleted
        {
            add { Helper.FetchCompleted += value; }
            remove { Helper.FetchCompleted -= value; }
        }

        /// <summary>
        /// Fetches all pages of data asynchronously, the request is a task which means it can be awaited on and
        /// the progress can be updated independently.
        /// </summary>
        /// <param name="startPage">The start page to retrieve from.</param>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public async Task<GenericResult> FetchAllPagedAsync(int startPage = 0, Guid? parentId = null, int? pageSize = null)
        {
            return await Helper.FetchAllPagedAsync(startPage, pageSize, parentId);
        }

        /// <summary>
        /// Immediately fetches the first page of data with the given search criteria.
        /// </summary>
        /// <param name="parentId">The parent identifier.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>The result.</returns>
        public async Task<GenericResult> FetchFirstPageAsync(Guid? parentId = null, int? pageSize = null)
        {
            return await Helper.GetNextPageAsync(0, pageSize, parentId);
        }

        /// <summary>
        /// Stops the current fetch operation.
        /// </summary>
        public void StopPagedFetch()
        {
            Helper.StopPagedFetch();
        }

        /// <summary>
        /// Adds the a range of objects.
        /// </summary>
        /// <param name="range">The range of objects.</param>
        /// <param name="isRawAdd">Whether to just add the objects, or to have them go through the collection checker.</param>
        public void AddRange(TObject[] range, bool isRawAdd = false)
        {
            if (!isRawAdd)
            {
                AddRange((IEnumerable<TObject>)range);
                return;
            }

            base.AddRange(range);
        }

        #endregion

        #region Static Functions

        /// <summary>
        /// Creates a new instance of the object server-side and returns the result.
        /// </summary>
        /// <returns>The result from the operation containing the new instance.</returns>
        public static async Task<GenericResult<TCollection>> CreateAsync()
        {
            return await Run.Safe<TCollection>(() => Csla.DataPortal.CreateAsync<TCollection>());
        }

        /// <summary>
        /// Creates a new instance of the object server-side and returns the result.
        /// </summary>
        /// <param name="items">The range of items to initally load with.</param>
        /// <returns>The result from the operation containing the new instance.</returns>
        public static async Task<GenericResult<TCollection>> CreateAsync(IEnumerable<TObject> items)
        {
            var result = await Run.Safe<TCollection>(() => Csla.DataPortal.CreateAsync<TCollection>());
            if (result.Succeeded)
            {
                result.Result.LoadItems(items);
            }

            return result;
        }

        /// <summary>
        /// Fetches all data asynchronously.
        /// </summary>
        /// <param name="returnOn">The return on thread.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> FetchAllAsync(FetchCallbackOn returnOn = FetchCallbackOn.MainThread)
        {
            return await Win911ListExtension.FetchAllAsync<TCollection>(returnOn);
        }

        /// <summary>
        /// Fetches a page of data asynchronously.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> FetchPageAsync(int page, int pageSize = 100)
        {
            return await Win911ListExtension.FetchPageAsync<TCollection>(new PagedCriteria(page, pageSize));
        }

        /// <summary>
        /// Searches the specified newerThan asynchronously.
        /// </summary>
        /// <param name="newerThan">The newerThan.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> SearchAsync(DateTime newerThan)
        {
            return await Win911ListExtension.SearchAsync<TCollection, TObject>(newerThan);
        }

        /// <summary>
        /// Searches the specified ids asynchronously.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> SearchAsync(IEnumerable<Guid> ids)
        {
            return await Win911ListExtension.SearchAsync<TCollection>(ids);
        }

        /// <summary>
        /// Searches the specified criteria asynchronously.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> SearchAsync(SearchCriteria<TObject> criteria)
        {
            return await Win911ListExtension.SearchAsync<TCollection, TObject>(criteria);
        }

        /// <summary>
        /// Fetches from import.
        /// </summary>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> FetchAllFromImportAsync()
        {
            return await Win911ListExtension.ServerExecution<GenericResult<TCollection>>(
                _dalFactoryType,
                ObjectNameHelper.GetImportDalFactory(typeof(TObject)),
                dal => { _dalFactoryType = dal; },
                () => FetchAllAsync());
        }

        /// <summary>
        /// Searches from import.
        /// </summary>
        /// <param name="newerThan">The newerThan.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> SearchFromImportAsync(DateTime newerThan)
        {
            return await Win911ListExtension.ServerExecution<GenericResult<TCollection>>(
                _dalFactoryType,
                ObjectNameHelper.GetImportDalFactory(typeof(TObject)),
                dal => { _dalFactoryType = dal; },
                () => SearchAsync(newerThan));
        }

        /// <summary>
        /// Searches from import.
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> SearchFromImportAsync(IEnumerable<Guid> ids)
        {
            return await Win911ListExtension.ServerExecution<GenericResult<TCollection>>(
                _dalFactoryType,
                ObjectNameHelper.GetImportDalFactory(typeof(TObject)),
                dal => { _dalFactoryType = dal; },
                () => SearchAsync(ids));
        }

        /// <summary>
        /// Searches from import.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns></returns>
        public static async Task<GenericResult<TCollection>> SearchFromImportAsync(SearchCriteria<TObject> criteria)
        {
            return await Win911ListExtension.ServerExecution<GenericResult<TCollection>>(
                _dalFactoryType,
                ObjectNameHelper.GetImportDalFactory(typeof(TObject)),
                dal => { _dalFactoryType = dal; },
                () => SearchAsync(criteria));
        }

        #endregion

        #region DataPortals

        /// <summary>
        /// Creates a new instance (in memory) of this type.
        /// </summary>
        [RunLocal, Create]
        protected async Task DataPortalCreate()
        {
            await PerformCreate();
        }

        /// <summary>
        /// Performs the fetch for all entries.
        /// </summary>
        [Fetch]
        protected async Task DataPortalFetch()
        {
            await PerformFetch();
        }

        /// <summary>
        /// Performs the fetch method using the specified newerThan.
        /// </summary>
        /// <param name="newerThan">The newerThan.</param>
        [Fetch]
        protected async Task DataPortalFetch(DateTime newerThan)
        {
            await PerformFetch(newerThan);
        }

        /// <summary>
        /// Performs the fetch method using the specified ids.
        /// </summary>
        /// <param name="ids">The ids.</param>
        [Fetch]
        protected async Task DataPortalFetch(MobileList<Guid> ids)
        {
            await PerformFetch(ids);
        }

        /// <summary>
        /// Performs the fetch method using the specified criteria.
        /// </summary>
        /// <param name="criteria">The specific criteria.</param>
        [Fetch]
        protected async Task DataPortalFetch(SearchCriteria<TObject> criteria)
        {
            await PerformFetch(criteria);
        }

        /// <summary>
        /// Performs the fetch method using the specified criteria.
        /// </summary>
        /// <param name="criteria">The specific criteria.</param>
        [Fetch]
        protected async Task DataPortalFetch(PagedCriteria criteria)
        {
            await PerformFetch(criteria);
        }

        /// <summary>
        /// Performs the fetch method using only the page number.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        [Fetch]
        protected async Task DataPortalFetch(int pageNumber)
        {
            await PerformFetch(new PagedCriteria(pageNumber, Helper.PageSize));
        }

        #endregion

        #region Data Handling

        /// <summary>
        /// Creates a new instance (in memory) of this type.
        /// </summary>
        protected virtual Task PerformCreate()
        {
            IsReadOnly = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Performs the fetch for all entries.
        /// </summary>
        protected virtual async Task PerformFetch()
        {
            await PerformFetch(new SearchCriteria<TObject>(new List<SearchCriterion>()));
        }

        /// <summary>
        /// Performs the fetch method using the specified ids.
        /// </summary>
        /// <param name="ids">The ids.</param>
        protected virtual async Task PerformFetch(IEnumerable<Guid> ids)
        {
            await PerformFetch(new SearchCriteria<TObject>(new SearchCriterion(Win911ReadOnlyBase<TObject>.IdProperty, ids, "=")));
        }

        /// <summary>
        /// Performs the fetch method using the specified criteria.
        /// </summary>
        /// <param name="criteria">The specific criteria.</param>
        protected virtual async Task PerformFetch(SearchCriteria<TObject> criteria)
        {
            var obj = await BusinessHelper.Search<TCollection, TObject>(criteria, DalFactoryType);
            await LoadFromObject(obj);
        }

        /// <summary>
        /// Loads from object.
        /// </summary>
        /// <param name="obj">The object.</param>
        private async Task LoadFromObject(object obj)
        {
            await Helper.LoadFromObject(obj, LoadFromDTOs);
        }

        /// <summary>
        /// Performs the fetch method using the specified criteria.
        /// </summary>
        /// <param name="criteria">The specific criteria.</param>
        protected virtual async Task PerformFetch(PagedCriteria criteria)
        {
            var obj = await BusinessHelper.FetchPage<TCollection, TObject>(criteria, DalFactoryType);
            await LoadFromObject(obj);
        }

        /// <summary>
        /// Performs the fetch method using the specified newerThan.
        /// </summary>
        /// <param name="newerThan">The newerThan.</param>
        protected virtual async Task PerformFetch(DateTime newerThan)
        {
            try
            {
                var newer = new SearchCriterion(Win911ReadOnlyBase<TObject>.LastModifiedDateProperty, newerThan, ">");
                var criteria = new SearchCriteria<TObject>(newer);
                await PerformFetch(criteria);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException, StringResources.Win911ReadOnlyListBase_ErrorUnableToFetch);
                throw;
            }
        }

        /// <summary>
        /// Loads the items.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <returns></returns>
        protected virtual async Task LoadItems(Csla.Data.SafeDataReader dr)
        {
            await Helper.LoadItems(dr);
        }

        /// <summary>
        /// Loads the items.
        /// </summary>
        /// <param name="records">The records.</param>
        protected virtual void LoadItems(IEnumerable<TObject> records)
        {
            Helper.LoadItems(records);
        }

        /// <summary>
        /// Loads from DTOs.
        /// </summary>
        /// <param name="dtos">The DTOs.</param>
        protected virtual async Task LoadFromDTOs(object[] dtos)
        {
            await Helper.LoadFromDtos(dtos);
        }

        /// <summary>
        /// Appends to the collection, any new objects on the database.
        /// </summary>
        /// <param name="newerThan">The date based the search should be performed on.</param>
        /// <param name="deletedIds">A list of Id objects that have been deleted on the server.</param>
        /// <param name="existingCollection">The current collection.</param>
        /// <returns></returns>
        public async Task<GenericResult<IWin911BusinessObjectCollection>> AppendNewItemsAsync(DateTime newerThan, List<Guid> deletedIds, IWin911BusinessObjectCollection existingCollection)
        {
            var response = await SearchAsync(newerThan);

            if (!response.Succeeded)
            {
                return new GenericResult<IWin911BusinessObjectCollection>(response) { Result = response.Result };
            }

            var notDeleted = existingCollection.Cast<TObject>().Where(item => !deletedIds.Contains(item.Id)).ToList();

            response.Result.Helper.RunWithPropertiesDisabled(() =>
            {
                foreach (var existing in notDeleted)
                {
                    if (!response.Result.Any(item => item.Id == existing.Id))
                    {
                        response.Result.Add(existing);
                    }
                }
            });

            return new GenericResult<IWin911BusinessObjectCollection>(response) { Result = response.Result };
        }

        /// <summary>
        /// Searches the specified ids asynchronously.
        /// </summary>
        async Task<GenericResult<IWin911BusinessObjectCollection>> IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>.SearchAsync(IEnumerable<Guid> ids)
        {
            var result = await SearchAsync(ids);
            return new GenericResult<IWin911BusinessObjectCollection>(result) { Result = result.Result };
        }

        /// <summary>
        /// Creates the helper.
        /// </summary>
        /// <returns><see cref="Win911ListHelper{TCollection, TObject}"/>Teltatra list helper.</returns>
        protected virtual Win911ListHelper<TCollection, TObject> CreateHelper()
        {
            var data = new Win911ListHelper<TCollection, TObject>.Win911CollectionDelegate(this, OnPropertyChanged, (reader, dal) => Win911ReadOnlyBase<TObject>.Load(reader), Win911ReadOnlyBase<TObject>.CreateFromDto)
            {
                GetIsReadOnly = () => IsReadOnly,
                SetIsReadOnly = val => IsReadOnly = val
            };

            return new Win911ListHelper<TCollection, TObject>(data);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Win911ReadOnlyListBase{TCollection, TObject}" /> class.
        /// </summary>
        protected Win911ReadOnlyListBase()
        {
            IsReadOnly = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        bool IReadOnly.IsReadOnly
        {
            get { return IsReadOnly; }
            set { IsReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [raise list changed events].
        /// </summary>
        /// <value><c>true</c> if [raise list changed events]; otherwise, <c>false</c>.</value>
        bool IWin911BusinessObjectCollection.RaiseListChangedEvents
        {
            get { return RaiseListChangedEvents; }
            set { RaiseListChangedEvents = value; }
        }

        #endregion
    }
}
