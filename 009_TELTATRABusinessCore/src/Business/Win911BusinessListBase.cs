using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Business;

/// <summary>
///     Base for all list objects in the system.
/// </summary>
/// <typeparam name="TCollection">
///     The type of collection implementing this;
///     this should be a self-reference to the type that inherits this class.
/// </typeparam>
/// <typeparam name="TObject">
///     The type of item that the list will contain.
/// </typeparam>
[Serializable]
public abstract class Win911BusinessListBase<TCollection, TObject> : DynamicListBase<TObject>,
    IWin911BusinessObjectCollection<TObject>, IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>,
    INotifyBusy, INotifyUnhandledAsyncException, IComparable, IComparable<TCollection>
    where TCollection : Win911BusinessListBase<TCollection, TObject>
    where TObject : Win911BusinessBase<TObject>
{
    protected internal static string _dalFactoryType;
    private Win911ListHelper<TCollection, TObject> _helper;

    public virtual string DalFactoryType => _dalFactoryType;

    public bool IsFullCollection
    {
        get => Helper.IsFullCollection;
        set => Helper.IsFullCollection = value;
    }

    protected Win911ListHelper<TCollection, TObject> Helper => _helper ?? (_helper = CreateHelper());

    public async Task RefreshAsync()
    {
        await Helper.RefreshAsync();
    }

    public async Task RefreshAsync(List<Guid> ids)
    {
        await Helper.RefreshAsync(ids);
    }

    public void AddRange(IEnumerable<TObject> range)
    {
        var ids = this.Select(i => i.Id);
        base.AddRange(range.Where(q => !ids.Contains(q.Id)));
    }

    public override bool IsSelfBusy => base.IsSelfBusy && !IsFullCollection;

    public virtual int CompareTo(object obj)
    {
        return Helper.CompareTo(obj);
    }

    public virtual int CompareTo(TCollection other)
    {
        return Helper.CompareTo(other);
    }

    public event EventHandler<PageCompletedEventArgs> PageCompleted
    {
        add => Helper.PageCompleted += value;
        remove => Helper.PageCompleted -= value;
    }

    public event EventHandler<PageCompletedEventArgs> FetchCompleted
    {
        add => Helper.FetchCompleted += value;
        remove => Helper.FetchCompleted -= value;
    }

    /// <summary>
    ///     Fetch all pages. This method
    ///     IS ASYNCHRONOUS.
    /// </summary>
    /// <param name="startPage">Start page number to fetch, if this property is 0 (the default value) page 1 will be fetched.</param>
    /// <param name="pageSize">
    ///     Override the default page size. To truly override the page size the page should be fetched
    ///     before any other pages.
    /// </param>
    public async Task<GenericResult> FetchAllPagedAsync(int startPage = 0, Guid? parentId = null, int? pageSize = null)
    {
        var result = await Helper.FetchAllPagedAsync(startPage, pageSize, parentId);

        return result;
    }

    /// <summary>
    ///     Fetches the first page of the collection. This will use the
    ///     <see cref="Interfaces.IPagedSearchCriteria.NextPage" /> property to ascertain which
    ///     page number should be fetched.
    /// </summary>
    /// <param name="parentId">Parent ID to fetch, if the collection is a child collection.</param>
    /// <param name="pageSize">
    ///     Override the default page size. To truly override the page size the page should be fetched
    ///     before any other pages.
    /// </param>
    public async Task<GenericResult> FetchFirstPageAsync(Guid? parentId = null, int? pageSize = null)
    {
        var operationResult = await Helper.GetNextPageAsync(0, pageSize, parentId);
        return operationResult;
    }

    /// <summary>
    ///     Stops the process of Fetching pages. This is useful to keep the process from running for extensive periods -
    ///     allow the user to cancel the process during intensive large-data fetches.
    /// </summary>
    public void StopPagedFetch()
    {
        Helper.StopPagedFetch();
    }

    public void AddRange(TObject[] range, bool isRawAdd = false)
    {
        if (isRawAdd)
            base.AddRange(range);
        else
            AddRange((IEnumerable<TObject>)range);
    }

    /// <summary>
    ///     Perform save operations on every item in the collection; the items that fail to save are
    ///     reported together, in an <see cref="AggregateException" />, once the others are saved.
    /// </summary>
    public async Task SaveAllAsync()
    {
        var toSave = this.ToList();
        var errors = new List<Exception>();
        foreach (var item in toSave)
            try
            {
                await SaveItemAsync(item);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException, "Object Type: {1}{0}Object Id: {2}{0}", Environment.NewLine,
                    typeof(TObject).Name, item.Id);
                errors.Add(ex);
            }
        if (errors.Count > 0) throw new AggregateException(errors);
    }

    #region Fetching Functions

    /// <summary>
    ///     Fetch all non-deleted records
    /// </summary>
    /// <returns></returns>
    public static async Task<GenericResult<TCollection>> FetchAllAsync(
        FetchCallbackOn returnOn = FetchCallbackOn.All)
    {
        var result = await TELTATRA.BusinessCore.Extensions.Win911ListExtension.FetchAllAsync<TCollection>(returnOn);

        return result;
    }

    /// <summary>
    ///     Search for objects that have certain ids
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    public static async Task<GenericResult<TCollection>> SearchAsync(IEnumerable<Guid> ids)
    {
        return await TELTATRA.BusinessCore.Extensions.Win911ListExtension.SearchAsync<TCollection>(ids);
    }


    /// <summary>
    ///     Search for objects using the given Search Criteria, and return only the non-deleted objects.
    /// </summary>
    /// <param name="criteria"></param>
    /// <returns></returns>
    public static async Task<GenericResult<TCollection>> SearchAsync(SearchCriteria<TObject> criteria)
    {
        return await TELTATRA.BusinessCore.Extensions.Win911ListExtension.SearchAsync<TCollection, TObject>(criteria);
    }


    /// <summary>
    ///     Search for objects that have been created or modified on or after the given date, and return
    ///     only the non-deleted objects.
    /// </summary>
    /// <returns></returns>
    public static async Task<GenericResult<TCollection>> SearchAsync(DateTime newerThan)
    {
        return await TELTATRA.BusinessCore.Extensions.Win911ListExtension.SearchAsync<TCollection, TObject>(newerThan);
    }

    /// <summary>
    ///     Returns all pre-approved, upgrade-compatible versions of the object.
    /// </summary>
    /// <returns>The entire collection of pre-approved, upgrade-compatible objects on the system.</returns>
    public static async Task<GenericResult<TCollection>> FetchAllFromImportAsync()
    {
        var result = await Win911ListExtension.ServerExecution(_dalFactoryType,
            ObjectNameHelper.GetImportDalFactory(typeof(TObject)),
            dal => _dalFactoryType = dal,
            () => FetchAllAsync());

        return result;
    }

    /// <summary>
    ///     Searches the system for pre-approved, upgrade-compatible versions of the object using the given
    ///     list of ids.
    /// </summary>
    /// <param name="ids">An enumerable collection implementing <see cref="Guid" />, or integers implicitly casted to Guid</param>
    /// <returns>Pre-approved, upgrade compatible objects having the given ids.</returns>
    public static async Task<GenericResult<TCollection>> SearchFromImportAsync(IEnumerable<Guid> ids)
    {
        var result = await Win911ListExtension.ServerExecution(_dalFactoryType,
            ObjectNameHelper.GetImportDalFactory(typeof(TObject)),
            dal => _dalFactoryType = dal,
            () => SearchAsync(ids));

        return result;
    }

    /// <summary>
    ///     Searches the system for pre-approved, upgrade-compatible versions of the object using the
    ///     <see cref="TELTATRA.BusinessCore.SearchCriteria.SearchCriteria" />
    ///     given.
    /// </summary>
    /// <param name="criteria">
    ///     The <see cref="TELTATRA.BusinessCore.SearchCriteria.SearchCriteria" />
    ///     containing criteria to use for which objects to return
    /// </param>
    /// <returns>Pre-approved, upgrade compatible objects having the given ids.</returns>
    public static async Task<GenericResult<TCollection>> SearchFromImportAsync(
        SearchCriteria<TObject> criteria)
    {
        var result = await Win911ListExtension.ServerExecution(_dalFactoryType,
            ObjectNameHelper.GetImportDalFactory(typeof(TObject)),
            dal => _dalFactoryType = dal,
            () => SearchAsync(criteria));

        return result;
    }


    #endregion

    #region Csla Methods

    #region Create

    [RunLocal]
    [Create]
    protected async Task DataPortalCreate()
    {
        await PerformCreate();
    }

    #endregion

    #region Fetch

    [Fetch]
    protected async Task DataPortalFetch()
    {
        await PerformFetch();
    }

    [Fetch]
    protected async Task DataPortalFetch(MobileList<Guid> ids)
    {
        await PerformFetch(ids);
    }

    [Fetch]
    protected async Task DataPortalFetch(SearchCriteria<TObject> criteria)
    {
        await PerformFetch(criteria);
    }

    [Fetch]
    protected async Task DataPortalFetch(PagedCriteria criteria)
    {
        await PerformFetch(criteria);
    }

    [Fetch]
    protected async Task DataPortalFetch(int pageNumber)
    {
        await PerformFetch(new PagedCriteria(pageNumber, Helper.PageSize));
    }

    [Fetch]
    protected async Task DataPortalFetch(DateTime newerThan)
    {
        await PerformFetch(newerThan);
    }

    #endregion

    #region Delete

    [Delete]
    protected async Task DataPortalDelete(MobileList<Guid> ids)
    {
        try
        {
            var idList = ids.ToList();
            const int count = 500; // Chunk these into 500
            var number = 0;
            List<Guid> inIndex;
            while ((inIndex = idList.Skip(count * number).Take(count).ToList()).Any())
                try
                {
                    await PerformFetch(inIndex);
                    await PerformDelete();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException, $"Error deleting set of {count}");
                }
                finally
                {
                    number++;
                }

            if (Count > 0)
                throw new ArgumentException(StringResources.Error_DeleteRemainingItems);
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
            throw;
        }
    }

    #endregion

    #endregion

    #region Csla Worker Methods

    protected virtual Task PerformCreate()
    {
        return Task.CompletedTask;
    }

    protected virtual async Task PerformFetch()
    {
        await PerformFetch(new SearchCriteria<TObject>(new List<SearchCriterion>()));
    }

    protected virtual async Task PerformFetch(IEnumerable<Guid> ids)
    {
        await PerformFetch(new SearchCriteria<TObject>(new SearchCriterion(Win911BusinessBase<TObject>.IdProperty,
            ids,
            "=")));
    }

    protected virtual async Task PerformFetch(DateTime newerThan)
    {
        try
        {
            var lastRetrieved = new SearchCriterion(Win911BusinessBase<TObject>.LastModifiedDateProperty, newerThan,
                ">");

            var criteria = new SearchCriteria<TObject>(lastRetrieved);
            await PerformFetch(criteria);
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException, StringResources.Win911ReadOnlyListBase_ErrorUnableToFetch);
            throw;
        }
    }

    protected virtual async Task PerformFetch(SearchCriteria<TObject> criteria)
    {
        var helper = Helper;

        await helper.LoadFromObject(
            await BusinessHelper.Search<TCollection, TObject>(criteria, DalFactoryType),
            LoadFromDtos);
    }

    protected virtual async Task PerformFetch(PagedCriteria criteria)
    {
        var helper = Helper;

        await helper.LoadFromObject(
            await BusinessHelper.FetchPage<TCollection, TObject>(criteria, DalFactoryType),
            LoadFromDtos);
    }

    protected virtual async Task PerformDelete()
    {
        var toRemove = new List<TObject>();
        foreach (var item in this)
            try
            {
                await item.DeleteAsync();
                toRemove.Add(item);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }

        foreach (var item in toRemove) Items.Remove(item);
    }

    protected async Task LoadItems(Csla.Data.SafeDataReader dr)
    {
        await Helper.LoadItems(dr);
    }

    protected virtual void LoadItems(IEnumerable<TObject> records)
    {
        Helper.LoadItems(records);
    }


    protected virtual async Task LoadFromDtos(object[] dtos)
    {
        await Helper.LoadFromDtos(dtos);
    }

    /// <summary>
    ///     Returns all non-deleted records.
    /// </summary>
    async Task<GenericResult<IWin911BusinessObjectCollection>>
        IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>.FetchAllAsync()
    {
        var result = await FetchAllAsync();
        return new GenericResult<IWin911BusinessObjectCollection>(result) {Result = result.Result};
    }

    /// <summary>
    ///     Appends any new items to the Fetch Critieria extensions for refreshing the respective collections.
    /// </summary>
    /// <param name="newerThan"></param>
    /// <param name="deletedIds"></param>
    /// <param name="existingCollection"></param>
    /// <returns></returns>
    public async Task<GenericResult<IWin911BusinessObjectCollection>> AppendNewItemsAsync(DateTime newerThan,
        List<Guid> deletedIds, IWin911BusinessObjectCollection existingCollection)
    {
        Logger.LogTrace();

        var result = await SearchAsync(newerThan);

        if (!result.Succeeded)
            return new GenericResult<IWin911BusinessObjectCollection>(result) {Result = result.Result};

        var existingItems = existingCollection.Cast<TObject>().Where(item => !deletedIds.Contains(item.Id)).ToList();

        foreach (var existing in existingItems)
            if (!result.Result.Any(item => item.Id == existing.Id))
                result.Result.Add(existing);

        Logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE,
            $"{nameof(AppendNewItemsAsync)}, updates to object {existingCollection}, result successful: {result.Succeeded}, outcome: {result.Result}");
        return new GenericResult<IWin911BusinessObjectCollection>(result) {Result = result.Result};
    }

    /// <summary>
    ///     Search for objects that have certain ids
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    async Task<GenericResult<IWin911BusinessObjectCollection>>
        IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>.SearchAsync(IEnumerable<Guid> ids)
    {
        var result = await SearchAsync(ids);
        return new GenericResult<IWin911BusinessObjectCollection>(result) {Result = result.Result};
    }

    #endregion

    protected virtual Win911ListHelper<TCollection, TObject> CreateHelper()
    {
        Win911ListHelper<TCollection, TObject>.Win911CollectionDelegate deleg = new(this, OnPropertyChanged,
            Win911BusinessBase<TObject>.LoadAsync, Win911BusinessBase<TObject>.CreateFromDtoAsync);
        return new Win911ListHelper<TCollection, TObject>(deleg);
    }


    #region Constructors

    protected Win911BusinessListBase()
    {
    }

    #endregion



    bool IWin911BusinessObjectCollection.RaiseListChangedEvents
    {
        get => base.RaiseListChangedEvents;
        set => base.RaiseListChangedEvents = value;
    }
}
