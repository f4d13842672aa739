/*
 * Loads, pages and refreshes the items of a CSLA-based business collection, reaching that
 * collection only through the Win911CollectionDelegate passed to the constructor. The helper's own
 * loaders (data reader, typed list, DTO array) add items inside RunWithPropertiesDisabled, which
 * silences list-changed events and lifts read-only for the duration, then restores them. Paged
 * fetching calls GetNextPageAsync in a loop, appending each page to the owner, until a short page,
 * a failure or a cancellation request. IsFullCollection, FetchCancelled and IsFetching are the
 * shared state between that loop and StopPagedFetch, and PageCompleted and FetchCompleted report
 * progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Csla;
using Csla.Data;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;
namespace TELTATRA.BusinessCore.Helpers;

[Serializable]
public class Win911ListHelper<TCollection,TObject>
    where TCollection : class, IWin911BusinessObjectCollection<TObject> where
TObject : Csla.Core.BindableBase, IWin911BusinessObject, IComparable<TObject>
{
    private bool _isFullCollection;
    #region Protected Members

    protected Win911CollectionDelegate Delegate { get; }

    #endregion

    #region Public Properties
    /// <summary>
    /// Page size used whenever a caller passes a null pageSize.
    /// </summary>
    public int PageSize { get; } = 100000;

    public bool IsFullCollection
    {
        get => _isFullCollection;
        // Every set, even one that leaves the value unchanged, raises notifications for
        // IsFullCollection and for the IsSelfBusy and IsBusy names through the owner's callback.
        set
        {
            _isFullCollection = value;
            Delegate.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsFullCollection)));
            Delegate.OnPropertyChanged(new PropertyChangedEventArgs("IsSelfBusy"));
            Delegate.OnPropertyChanged(new PropertyChangedEventArgs("IsBusy"));
        }
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Null sorts before this helper (returns 1) and the same reference gives 0. Any other object
    /// is cast with as and passed to the typed overload.
    /// </summary>
    public virtual int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }
        if (ReferenceEquals(this, obj))
        {
            return 0;
        }
        return CompareTo(obj as TCollection);
    }

    /// <summary>
    /// Counts are compared first: an owner of 5 against an other of 3 returns 2. With equal counts,
    /// the result is 0 when each owner item has some item in other whose CompareTo gives 0, and 1
    /// otherwise, so equal-sized lists never give a negative result.
    /// </summary>
    public virtual int CompareTo(TCollection other)
    {
        int c = Delegate.Owner.Count - other.Count;
        if (c != 0)
        {
            return c;
        }

        if (!Delegate.Owner.Any(obj => other.All(o => o.CompareTo(obj) != 0)))
        {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Items are refreshed one at a time, each awaited before the next starts.
    /// </summary>
    public async Task RefreshAsync()
    {
        foreach (TObject item in Delegate.Owner)
        {
            await item.RefreshAsync();
        }
    }

    /// <summary>
    /// A null or empty id list, or an empty owner, does nothing. Otherwise only owner items whose
    /// Id appears in ids are refreshed, one at a time.
    /// </summary>
    public async Task RefreshAsync(List<Guid> ids)
    {
        if (Delegate.Owner.Count != 0 && ids != null && ids.Any())
        {
            foreach (TObject item in Delegate.Owner.Where(item=>ids.Contains(item.Id)))
            {
                await item.RefreshAsync();
            }
        }
    }

    #endregion
    #region Protected Members





    /// <summary>
    /// Set by StopPagedFetch and checked by the FetchAllPagedAsync loop before each page.
    /// </summary>
    protected bool FetchCancelled { get; set; }
    protected bool IsFetching { get; set; }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Case order matters. IEnumerable&lt;TObject&gt; is tested before IEnumerable&lt;object&gt;,
    /// so typed items are added directly and any other sequence goes to the DTO callback as an
    /// array. A reader is wrapped in a SafeDataReader that is disposed once loading ends.
    /// </summary>
    internal async Task LoadFromObject(object obj,
        Func<object[], Task> loadFromDtoS)
    {
        switch (obj)
        {
            case null:
                return;
            case IDataReader rdr:
                using (SafeDataReader dr = new(rdr))
                {
                    await LoadItems(dr);
                }

                break;
            case IEnumerable<TObject> list:
                LoadItems(list);
                break;
            case IEnumerable<object> list:
                await loadFromDtoS(list.ToArray());
                break;
            case TObject item:
                LoadItems(new[] { item });
                break;
            default:
                await loadFromDtoS(new[] { obj });
                break;
        }
    }
    internal async Task LoadItems(SafeDataReader dr)
    {
        if (dr == null)
        {
            return;
        }

        await RunWithPropertiesDisabled(async () =>
        {
            // A row whose load result did not succeed is skipped. An exception is logged and the
            // loop moves on to the next row, so one bad row never stops the rest.
            while (dr.Read())
            {
                try
                {
                    GenericResult<TObject> obj = await Delegate.LoadAsync(dr, Delegate.Owner.DalFactoryType);
                    if (obj.Succeeded)
                    {
                        Delegate.Owner.Add(obj.Result);
                    }
                }
                catch(Exception ex)
                {
                    Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
                }
            }
        });
    }

    /// <summary>
    /// Null input does nothing. Otherwise all records are added in one AddRange.
    /// </summary>
    internal void LoadItems(IEnumerable<TObject> records)
    {
        if (records == null)
        {
            return;
        }
        RunWithPropertiesDisabled(() =>
        {
            Delegate.Owner.AddRange(records);
        });
    }

    internal async Task LoadFromDtos(object[] dtos)
    {
        if (dtos == null)
        {
            return;
        }

        await RunWithPropertiesDisabled(async () =>
        {
            // Null DTOs are skipped, and DTOs whose creation does not succeed are dropped without
            // logging.
            foreach (object dto in dtos.Where(dto => dto != null))
            {
                GenericResult<TObject> itemResult =
                    await Delegate.CreateFromDtoAsync(dto);
                if (itemResult.Succeeded)
                {
                    Delegate.Owner.Add(itemResult.Result);
                }
            }
        });
    }



    #endregion

    #region Public Methods
    /// <summary>
    /// The previous RaiseListChangedEvents value is saved and restored, so nested calls keep outer
    /// settings. SetIsReadOnly is optional, and the finally block always sets read-only to true,
    /// whatever it was before.
    /// </summary>
    public void RunWithPropertiesDisabled(Action action)
    {
        bool raiseListChangedEvents = Delegate.Owner.RaiseListChangedEvents;
        Delegate.Owner.RaiseListChangedEvents = false;
        Delegate.SetIsReadOnly?.Invoke(false);
        try
        {
            action();
        }
        finally
        {
            Delegate.SetIsReadOnly?.Invoke(true);
            Delegate.Owner.RaiseListChangedEvents = raiseListChangedEvents;
        }
    }

    /// <summary>
    /// Same as the synchronous overload, but settings are restored only after the awaited action
    /// completes or throws.
    /// </summary>
    public async Task RunWithPropertiesDisabled(Func<Task> action)
    {
        bool raiseListChangedEvents = Delegate.Owner.RaiseListChangedEvents;
        Delegate.Owner.RaiseListChangedEvents = false;
        Delegate.SetIsReadOnly?.Invoke(false);
        try
        {
            await action();
        }
        finally
        {
            Delegate.SetIsReadOnly?.Invoke(true);
            Delegate.Owner.RaiseListChangedEvents = raiseListChangedEvents;
        }
    }
    #endregion
    #region Public Events

    public event EventHandler<PageCompletedEventArgs> PageCompleted;
    public event EventHandler<PageCompletedEventArgs> FetchCompleted;

    #endregion

    #region Page fetch methods



    /// <summary>
    /// Example with pageSize 100 and startPage 0: pages returning 100, 100 and 40 rows are fetched
    /// as pages 0, 1 and 2. The short page sets IsFullCollection, so page stays 2 and
    /// FetchCompleted reports page 2. After the loop, IsFullCollection is forced true, even after a
    /// cancel or a failure.
    /// </summary>
    public async Task<GenericResult> FetchAllPagedAsync(int startPage, int? pageSize,  Guid? parentId = null)
    {
        FetchCancelled = false;
        IsFullCollection = false;
        IsFetching = true;
        int page = startPage;
        GenericResult result = new(true);
        while (!IsFullCollection && !FetchCancelled)
        {
            GenericResult tempResult = await GetNextPageAsync(page, pageSize, parentId);
            // Each page overwrites the result, so the returned value is that of the last page
            // tried.
            result = tempResult;
            if (!result.Succeeded)
            {
                break;
            }

            if (!IsFullCollection)
            {
                page++;
            }
        }

        IsFetching = false;
        IsFullCollection = true;
        FetchCancelled = false;
        OnFetchCompleted(page, result);
        return result;
    }
    public virtual async Task<GenericResult> GetNextPageAsync(int page,  int? pageSize, Guid? parentId = null)
    {
        try
        {
            Logger.Log(LogType.Information, 0, (int)LogEvent.GENERALMESSAGE, $"{typeof(TObject).Name} Getting Page: {page}");
            int size = pageSize ?? PageSize;
            // A parent id selects child-scoped criteria, otherwise plain paged criteria are used.
            TCollection result = await (parentId.HasValue ?
                DataPortal.FetchAsync<TCollection>( new ChildPagedCriteria(parentId.Value, page, size)): 
                DataPortal.FetchAsync<TCollection>( new PagedCriteria(page, size)));
            Logger.Log(LogType.Information, 0, (int)LogEvent.GENERALMESSAGE, $"Fetch Complete for Page {page} of object {typeof(TObject).Name}. Total Records: {result.Count}");

            RunWithPropertiesDisabled(() =>
            {
                Delegate.Owner.AddRange(result.ToArray());
            });

            // Only a page shorter than size ends the loop. A final page of exactly size rows
            // therefore causes one more fetch, which may come back empty and raises no
            // PageCompleted.
            IsFullCollection = result.Count < size;

            GenericResult pageResult = new(true);
            if (result.Any())
            {
                OnPageCompleted(page, pageResult);
            }
            return pageResult;
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
            // Marking the collection full stops the paging loop after a failed page.
            IsFullCollection = true;
            return new GenericResult(ex);
        }

    }

    /// <summary>
    /// Requests cancellation only while a fetch is running, and clears the flag otherwise. The loop
    /// checks the flag between pages, so the page in progress still completes.
    /// </summary>
    public void StopPagedFetch() => FetchCancelled = IsFetching;

    protected virtual void OnFetchCompleted(int page, GenericResult result)
    {
        FetchCompleted?.Invoke(this, new PageCompletedEventArgs(page, result));
    }
    /// <summary>
    /// Exceptions thrown by subscribers are logged here instead of reaching the paging loop.
    /// </summary>
    protected virtual void OnPageCompleted(int page, GenericResult result)
    {
        try
        {
            PageCompleted?.Invoke(this, new PageCompletedEventArgs(page, result));
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, 0);
        }
    }
    #endregion

    public Win911ListHelper(Win911CollectionDelegate owner) => Delegate = owner;

    #region Teltatra Delegate Class

    [Serializable]
    public class Win911CollectionDelegate
    {
        public IWin911BusinessObjectCollection<TObject> Owner { get; }
        public Action<PropertyChangedEventArgs> OnPropertyChanged { get; }
        /// <summary>
        /// Defaults to reporting not read-only unless the owner supplies its own function.
        /// </summary>
        public Func<bool> GetIsReadOnly { get; set; } = () => false;
        public Action<bool> SetIsReadOnly { get; set; }
        public Func<SafeDataReader, string, Task<GenericResult<TObject>>> LoadAsync { get; }
        public Func<object, Task<GenericResult<TObject>>> CreateFromDtoAsync { get; }
        public Win911CollectionDelegate(IWin911BusinessObjectCollection<TObject> owner,
            Action<PropertyChangedEventArgs> onPropertyChanged,
            Func<SafeDataReader, string, Task<GenericResult<TObject>>> loadAsync,
            Func<object, Task<GenericResult<TObject>>> createFromDtoAsync)
        {
            Owner = owner;
            OnPropertyChanged = onPropertyChanged;
            LoadAsync = loadAsync;
            CreateFromDtoAsync = createFromDtoAsync;
        }
    }

    #endregion
}
