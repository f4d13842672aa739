using System.Collections;
using System.ComponentModel;
using Csla;
using Csla.Core;
using Csla.Data;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.Business;

/// <summary>
///     Represents a collection of <see cref="TObject" />.
/// </summary>
/// <typeparam name="TObject">
///     The type of the individual <see cref="TObject" /> objects contained in the
///     collection.
/// </typeparam>
[Serializable]
public abstract class Win911ChildListBase<TCollection, TObject> : BusinessListBase<TCollection, TObject>, IWin911BusinessObjectCollection<TObject>, IComparable<TCollection>, IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>, IListDeferrable
	where TCollection : Win911ChildListBase<TCollection, TObject>
	where TObject : Win911ChildBase<TObject>
{
    [NonSerialized]
    [NotUndoable]
    private bool _areBrokenRulesPropagated;

    protected internal static string _dalFactoryType;

    private Win911ListHelper<TCollection, TObject>? _helper;

    #region Properties

    #region IWin911Collection Properties

    public virtual bool AreBrokenRulesPropagated
    {
        get { return _areBrokenRulesPropagated; }
        set
        {
            if (_areBrokenRulesPropagated == value)
            {
                return;
            }
            _areBrokenRulesPropagated = value;
                
                foreach (TObject? item in Items)
                {
                    item.AreBrokenRulesPropagated = _areBrokenRulesPropagated;
                }
        }
    }
    #endregion

    #region ITrackStatus Properties

    public override bool IsSelfBusy
    {
        get { return base.IsSelfBusy && !IsFullCollection; }
    }

    #endregion

    #region DataPortal Properties

    public virtual string DalFactoryType
    {
        get
        {
            if (IsChild && Parent is IWin911BusinessObject parent)
            {
                return parent.DalFactoryType;
            }

            return _dalFactoryType;
        }
    }

    #endregion

    #region IWin911List Properties

    public virtual bool IsFullCollection
    {
        get { return Helper.IsFullCollection; }
        set { Helper.IsFullCollection = value; }
    }

    protected virtual Win911ListHelper<TCollection, TObject> Helper => _helper ??= CreateHelper();

    #endregion

    #endregion

    #region IWin911Collection Functions
    #region IWin911Collection Methods

    public virtual void SuppressBusinessRules(bool supp)
    {
        foreach (TObject? item in Items)
        {
            item?.SuppressBusinessRules(supp);
        }
    }

    public virtual void SuppressRuleChecking()
    {
        SuppressBusinessRules(true);
    }

    public virtual void ResumeRuleChecking()
    {
        SuppressBusinessRules(false);
    }

    public virtual void CheckRules()
    {
        foreach (TObject? item in Items)
        {
            item?.CheckRules();
        }
    }

    public async Task CheckRulesAsync()
    {
        foreach (ICheckRules? item in Items.Cast<ICheckRules>())
        {
            await item.CheckRulesAsync();
        }
    }

    public virtual void CheckAllRules()
    {
        foreach (TObject? item in Items)
        {
            item?.CheckAllRules();
        }
    }

    public virtual Csla.Rules.BrokenRulesCollection GetBrokenRules()
    {
        return new Csla.Rules.BrokenRulesCollection();
    }

    public virtual List<IWin911BusinessBase> GetInvalidObjectTree()
    {
        List<IWin911BusinessBase> invalidItems = new List<IWin911BusinessBase>();
        foreach (TObject? item in Items)
        {
            if (!item.IsValid)
            {
                invalidItems.AddRange(item.GetInvalidObjectTree());
            }
        }

        return invalidItems;
    }

    public List<IWin911BusinessBase> GetObjectTree()
    {
        List<IWin911BusinessBase> invalidItems = new List<IWin911BusinessBase>();
        foreach (TObject? item in Items)
        {
            invalidItems.AddRange(item.GetObjectTree());
        }

        return invalidItems;
    }
    #endregion
    #region IWin911Collection Events
    [field: NonSerialized]
    [field: NotUndoable]
    public event EventHandler<BrokenRulesChangedArgs> BrokenRulesChanged;

    protected virtual void OnBrokenRulesChanged(object? sender, BrokenRulesChangedArgs e)
    {
        if (!AreBrokenRulesPropagated)
        {
            return;
        }
        
        BrokenRulesChanged?.Invoke(sender, e);
    }

    protected virtual void AttachChildBrokenRulesChangedHandler(IGetAllBrokenRules child)
    {
        child.BrokenRulesChanged += OnBrokenRulesChanged;
        child.AreBrokenRulesPropagated = AreBrokenRulesPropagated;

        if (!AreBrokenRulesPropagated)
        {
            return;
        }

        if (!child.IsValid)
        {
            OnChildChanged(new ChildChangedEventArgs(child, new PropertyChangedEventArgs("IsValid")));
        }
        

        OnBrokenRulesChanged(child, new BrokenRulesChangedArgs(child, ObjectTreeChangeType.Added));
    }

    protected virtual void DetachChildBrokenRulesChangedHandler(IGetAllBrokenRules childBroken)
    {
            childBroken.BrokenRulesChanged -= OnBrokenRulesChanged;

        if (!AreBrokenRulesPropagated)
        {
            return;
        }

        OnBrokenRulesChanged(childBroken, new BrokenRulesChangedArgs(childBroken, ObjectTreeChangeType.Removed));
    }

    protected virtual void HandleChildRemoved()
    {
        if (!AreBrokenRulesPropagated)
        {
            return;
        }

        foreach (TObject? item in this)
        {
            if (!item.IsValid)
            {
                item.CheckRules();
            }
        }
    }
    #endregion
    #endregion
    #region IWin911Deferrable Functions
    #region IWin911Deferrable Methods
    public virtual object GetDirtyChildren()
    {
        TCollection? newList = DataPortal.CreateChild<TCollection>();
        List<TObject>? dirtyChildren = Items.Where(i => i.IsDirty).ToList();
        foreach (IDeferrable? i in dirtyChildren.Cast<IDeferrable>())
        {
            i.UnloadNonDirtyChildren();
        }

        newList.DeletedList.AddRange(DeletedList);
        if (!dirtyChildren.Any())
        {
            return newList;
        }

        newList.AddRange(dirtyChildren);
        return newList;
    }

    public virtual void RestoreChildren()
    {
        foreach (TObject? item in Items)
        {
            IDeferrable? d = item as IDeferrable;
            d?.RestoreChildren();
        }
    }
    #endregion
    #endregion
    #region Override Functions
    #region Object Overrides

    protected override void OnAddEventHooks(TObject item)
    {
        base.OnAddEventHooks(item);
        if (item is not null)
        {
            AttachChildBrokenRulesChangedHandler(item);
        }
    }

    protected override void OnRemoveEventHooks(TObject item)
    {
        base.OnRemoveEventHooks(item);
        if (item is not null)
        {
            DetachChildBrokenRulesChangedHandler(item);
        }
    }
    #endregion

    #region BindingList<T> Overrides

    protected override void RemoveItem(int index)
    {
        base.RemoveItem(index);
        HandleChildRemoved();
    }
    #endregion
    #endregion

    #region IWin911List Functions

    #region IWin911List Methods
    public virtual async Task RefreshAsync()
    {
        await Helper.RefreshAsync();
    }

    public virtual async Task RefreshAsync(List<Guid> ids)
    {
        await Helper.RefreshAsync(ids);
    }
    #endregion

    #region IWin911List Events
    public event EventHandler<PageCompletedEventArgs> PageCompleted
    {
        add { Helper.PageCompleted += value; }
        remove { Helper.PageCompleted -= value; }
    }

    public event EventHandler<PageCompletedEventArgs> FetchCompleted
    {
        add { Helper.FetchCompleted += value; }
        remove { Helper.FetchCompleted -= value; }
    }
    #endregion
    #endregion
    #region IWin911Page Functions
    #region IWin911Page Methods
    public virtual async Task<GenericResult> FetchAllPagedAsync(int startPage = 0, Guid? parentId = null,
        int? pageSize = null)
    {
        return await Helper.FetchAllPagedAsync(startPage, pageSize, parentId);
    }

    public virtual async Task<GenericResult> FetchFirstPageAsync(Guid? parentId = null, int? pageSize = null)
    {
        return await Helper.GetNextPageAsync(0, pageSize, parentId);
    }

    public virtual void StopPagedFetch()
    {
        Helper.StopPagedFetch();
    }
    #endregion
    #endregion

    #region IWin911BusinessCollection Functions
    #region IWin911BusinessCollection Methods
    /// <summary>
    ///     Compares the current business collection with another object and returns an integer that
    ///     indicates whether the current object precedes, follows, or occurs in the same position in the sort order as the
    ///     second object.
    /// </summary>
    /// <param name="obj">The object to compare to.</param>
    /// <returns></returns>
    public virtual int CompareTo(object? obj)
    {
        return Helper.CompareTo(obj);
    }
       
    /// <summary>
    ///     Compares the current business collection with another object and returns an integer that
    ///     indicates whether the current object precedes, follows, or occurs in the same position in the sort order as the
    ///     second object.
    /// </summary>
    /// <param name="other">The object to compare to.</param>
    /// <returns></returns>
    public virtual int CompareTo(TCollection? other)
    {
        return Helper.CompareTo(other);
    }

    #endregion
    #endregion
    #region Statics
    #region FetchAll

    /// <summary>
    ///     Creates a new <see cref="TCollection" /> object by loading it with
    ///     the row data in the <see cref="Csla.Data.SafeDataReader" />.
    /// </summary>
    /// <param name="returnOn">Indicates when the Result object is returned.</param>
    public static async Task<GenericResult<TCollection>> FetchAllAsync(
        FetchCallbackOn returnOn = FetchCallbackOn.DeserializationComplete)
    {
        return await FetchAllAsync(returnOn, _dalFactoryType);
    }

    /// <summary>
    ///     Creates a new <see cref="TCollection" /> object by loading it with
    ///     the row data in the <see cref="Csla.Data.SafeDataReader" />.
    /// </summary>
    /// <param name="returnOn">Indicates when the Result object is returned.</param>
    /// <param name="dalFactory">The Data Access Layer Factory.</param>
    public static async Task<GenericResult<TCollection>> FetchAllAsync(
        FetchCallbackOn returnOn,
        string? dalFactory)
    {
        GenericResult<TCollection> result = await Win911ListExtension.ServerExecution(_dalFactoryType, dalFactory,
            dal => { _dalFactoryType = dal; }, () => Win911ListExtension.FetchAllAsync<TCollection>(returnOn, null, null));
        return result;
    }
    #endregion
    #region Search

    /// <summary>
    ///     Searches for the list of <see cref="TObject" /> items given the list of Id's.
    /// </summary>
    /// <param name="ids">A collection of <see cref="TObject" /> id's</param>
    /// <returns><see cref="TCollection" /></returns>
    public static async Task<GenericResult<TCollection>> SearchAsync(IEnumerable<Guid> ids)
    {
        return await SearchAsync(ids, _dalFactoryType);
    }

    /// <summary>
    ///     Searches for the list of <see cref="TObject" /> items given the list of Id's and the
    ///     Data Access Layer Factory.
    /// </summary>
    /// <param name="ids">A collection of <see cref="TObject" /> id's</param>
    /// <param name="dalFactory">The Data Access Layer Factory.</param>
    public static async Task<GenericResult<TCollection>> SearchAsync(IEnumerable<Guid> ids, string dalFactory)
    {
        GenericResult<TCollection> result = await Win911ListExtension.ServerExecution(_dalFactoryType, dalFactory,
            dal => { _dalFactoryType = dal; }, () => Win911ListExtension.SearchAsync<TCollection>(ids));
        return result;
    }

    /// <summary>
    ///     Searches for the list of <see cref="TObject" /> items given the
    ///     given <see cref="SearchCriteria{TObject}" />.
    /// </summary>
    /// <param name="criteria"><see cref="SearchCriteria{TObject}" /></param>
    /// <returns><see cref="TCollection" /></returns>
    public static async Task<GenericResult<TCollection>> SearchAsync(SearchCriteria<TObject> criteria)
    {
        return await SearchAsync(criteria, _dalFactoryType);
    }

    /// <summary>
    ///     Searches for the list of <see cref="TObject" /> items given the
    ///     given <see cref="SearchCriteria{TObject}" /> and the
    ///     Data Access Layer Factory.
    /// </summary>
    /// <param name="criteria"><see cref="SearchCriteria{TObject}" /></param>
    /// <param name="dalFactory">The Data Access Layer Factory.</param>
    public static async Task<GenericResult<TCollection>> SearchAsync(
        SearchCriteria<TObject> criteria,
        string dalFactory)
    {
        GenericResult<TCollection> result = await Win911ListExtension.ServerExecution(_dalFactoryType, dalFactory,
            dal => { _dalFactoryType = dal; }, () => Win911ListExtension.SearchAsync<TCollection, TObject>(criteria));
        return result;
    }
    #endregion
    #region FetchAllFromImport

    /// <summary>
    ///     Fetches all of the <see cref="TObject" /> items from the all import, or the
    ///     all history table, if no import is specified, of the <see cref="TObject" /> Business Object.
    /// </summary>
    /// <returns><see cref="TCollection" /></returns>
    public static async Task<GenericResult<TCollection>> FetchAllFromImportAsync()
    {
        return await FetchAllAsync(
            FetchCallbackOn.DeserializationComplete, ObjectNameHelper.GetImportDalFactory(typeof(TObject)));
    }

    /// <summary>
    ///     Searches for the list of <see cref="TObject" /> items given the list of Id's and the
    ///     from the import, or the history table, if no import is specified, of the <see cref="TObject" /> Business Object.
    /// </summary>
    /// <param name="ids">A collection of <see cref="TObject" /> id's</param>
    public static async Task<GenericResult<TCollection>> SearchFromImportAsync(IEnumerable<Guid> ids)
    {
        return await SearchAsync(ids, ObjectNameHelper.GetImportDalFactory(typeof(TObject)));
    }

    /// <summary>
    ///     Searches for the list of <see cref="TObject" /> items given the
    ///     given <see cref="SearchCriteria{TObject}" /> and frm the
    ///     import, or the history table, if no import is specified, of the <see cref="TObject" /> Business Object.
    /// </summary>
    /// <param name="criteria"><see cref="SearchCriteria{TObject}" /></param>
    public static async Task<GenericResult<TCollection>> SearchFromImportAsync(SearchCriteria<TObject> criteria)
    {
        return await SearchAsync(criteria, ObjectNameHelper.GetImportDalFactory(typeof(TObject)));
    }
    #endregion
    #endregion

    #region DataPortal Methods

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
    protected async Task DataPortalFetch(DateTime lastUpdateTime)
    {
        await PerformFetch(lastUpdateTime);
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
    protected async Task DataPortalFetch(ChildPagedCriteria criteria)
    {
        await PerformFetch(criteria);
    }

    [Fetch]
    protected async Task DataPortalFetch(int pageNumber)
    {
        await PerformFetch(new PagedCriteria(pageNumber, Helper.PageSize));
    }
    #endregion

    [CreateChild]
    protected async Task ChildCreate()
    {
        await PerformCreate();
    }

    [FetchChild]
    protected async Task ChildFetch(IEnumerable<Guid> ids)
    {
        await PerformFetch(ids);
    }

    [FetchChild]
    protected async Task ChildFetch(DateTime lastUpdateTime)
    {
        await PerformFetch(lastUpdateTime);
    }

    [FetchChild]
    protected async Task ChildFetch(SearchCriteria<TObject> criteria)
    {
        await PerformFetch(criteria);
    }

    [FetchChild]
    protected async Task ChildFetch(PagedCriteria criteria)
    {
        await PerformFetch(criteria);
    }

    #endregion

    #region Perform Methods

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
        await PerformFetch(new SearchCriteria<TObject>(new SearchCriterion(Win911BusinessBase<TObject>.IdProperty, ids, "=")));
    }

    protected virtual async Task PerformFetch(DateTime lastUpdateTime)
    {
        await PerformFetch(new SearchCriteria<TObject>(new SearchCriterion(Win911BusinessBase<TObject>.LastModifiedDateProperty, lastUpdateTime, ">")));
    }

    protected virtual async Task PerformFetch(SearchCriteria<TObject> criteria)
    {
        object result = await BusinessHelper.Search<TCollection, TObject>(
            criteria,
            DalFactoryType
        );

        await Helper.LoadFromObject(
            result,
            LoadFromDTOs
        );
    }

    protected virtual async Task PerformFetch(PagedCriteria criteria)
    {
        object? result = await BusinessHelper.FetchPage<TCollection, TObject>(
            criteria,
            DalFactoryType
        );

        await Helper.LoadFromObject(
            result,
            LoadFromDTOs
        );
    }
    
    protected virtual async Task PerformFetch(ChildPagedCriteria criteria)
    {
        object? result = await BusinessHelper.FetchPage<TCollection, TObject>(
            criteria,
            DalFactoryType
        );

        await Helper.LoadFromObject(
            result,
            LoadFromDTOs
        );
    }
    #endregion

    #region LoadItems

    protected virtual async Task LoadItems(SafeDataReader dr)
    {
        await Helper.LoadItems(dr);
    }

    protected virtual void LoadItems(IEnumerable<TObject> records)
    {
        Helper.LoadItems(records);
    }

    protected virtual async Task LoadFromDTOs(object[]? dtos)
    {
        await Helper.LoadFromDtos(dtos);
    }
    #endregion

    #region IWin911BusinessObjectListMethod

    async Task<GenericResult<IWin911BusinessObjectCollection>> IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>.FetchAllAsync()
    {
        GenericResult<TCollection>? result = await FetchAllAsync(FetchCallbackOn.DeserializationComplete);

        return new GenericResult<IWin911BusinessObjectCollection>(result)
        {
            Result = result.Result
        };
    }

    /// <summary>
    /// Used only for ReadOnlyCollection.
    /// </summary>
    public virtual Task<GenericResult<IWin911BusinessObjectCollection>> AppendNewItemsAsync(DateTime newerThan, List<Guid> deletedIds,
        IWin911BusinessObjectCollection existingCollection)
    {
        throw new NotImplementedException("Used only for ReadOnlyCollection.");
    }

    async Task<GenericResult<IWin911BusinessObjectCollection>> IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>.SearchAsync(IEnumerable<Guid> ids)
    {
        GenericResult<TCollection>? result = await SearchAsync(ids, _dalFactoryType);
        return new GenericResult<IWin911BusinessObjectCollection>(result)
        {
            Result = result.Result
        };
    }
    #endregion
    #region IWin911BusinessCollection
    #region Explicit Implementation - IWin911BusinessCollection
    void IWin911BusinessObjectCollection<TObject>.AddRange(IEnumerable<TObject> range)
    {
        base.AddRange(range);
    }

    bool IWin911BusinessObjectCollection.RaiseListChangedEvents
    {
        get { return base.RaiseListChangedEvents; }
        set { base.RaiseListChangedEvents = value; }
    }
    #endregion
    #endregion
    #region Helper
    protected virtual Win911ListHelper<TCollection, TObject> CreateHelper()
    {
        Win911ListHelper<TCollection, TObject>.Win911CollectionDelegate? delegates =
            new(
                this,
                OnPropertyChanged,
                Win911BusinessBase<TObject>.LoadAsync,
                Win911BusinessBase<TObject>.CreateFromDtoAsync
            );

        return new Win911ListHelper<TCollection, TObject>(delegates);
    }
    #endregion
}
