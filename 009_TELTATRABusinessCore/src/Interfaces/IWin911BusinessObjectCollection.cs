using System;
using System.Collections;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Collections.Generic;

using Csla;
using Csla.Core;
using Csla.Serialization;
using Csla.Serialization.Mobile;

using TELTATRA.BusinessCore.ServiceBases;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.EventArguments;


namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Business object contains a collection of items of the same base type T
    /// that derive from BusinessBase.
    /// <para>
    /// Provides default behavior, overridable per requirement, 
    /// for all collections of business objects. 
    /// V5.20.0419 Added all the ICollection methods.
    /// </para>
    /// </summary>    
    public interface IWin911BusinessObjectCollection : IBusinessObject, IEnumerable, IComparable, IMobileObject, IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>
    {
        /// <summary>
        /// Gets or sets a value indicating whether the
        /// collection is going to raise any list change events.
        /// </summary>
        bool RaiseListChangedEvents { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating if the collection contains all records.
        /// </summary>
        bool IsFullCollection { get; set; }

        /// <summary>
        /// Gets the full class name of the DalFactory to use.
        /// </summary>
        string DalFactoryType { get; }

        #region Public Methods

        #region Asynchronous Methods

        /// <summary>
        /// Starts refetching data for all items in the collection.
        /// </summary>
        Task RefreshAsync();

        /// <summary>
        /// Asynchronously refetches quantity of specific 
        /// collection using its ids.
        /// </summary>
        /// <param name="ids">List of Guids naming the items to be refreshed.</param>
        Task RefreshAsync(List<Guid> ids);

        /// <summary>
        /// Initiates a background process to fetch the entire list in paged chunks 
        /// using the given page size value. The caller must supply an event handler
        /// for the FetchCompleted event.
        /// </summary>
        /// <param name="startPage">Default = 0. Starting page number for this fetch.</param>
        /// <param name="parentId">Optional. If null, then IsFullFetch set to true and lists
        /// all items this collection type.</param>
        /// <param name="pageSize">Maximum number of rows to fetch per page. If null, this 
        /// collection's default is used.</param>
        Task<GenericResult> FetchAllPagedAsync(int startPage = 0, Guid? parentId = null, int? pageSize = null);

        /// <summary>
        /// Starts the first page of the paged fetch process. Use this method when you need
        /// to partially fill one or more selection lists.
        /// </summary>
        /// <param name="parentId">Optional parent of the items to fetch.</param>
        /// <param name="pageSize">Maximum number of rows to fetch. If null, this
        /// collection's default is used.</param>
        /// <returns>Result of the fetch.</returns>
        Task<GenericResult> FetchFirstPageAsync(Guid? parentId = null, int? pageSize = null);

        /// <summary>
        /// Attempts to stop the paged fetching process. An event handler is needed for
        /// the FetchCompleted event. The event is raised when this method sets it's cancel flag.
        /// </summary>
        void StopPagedFetch();

        #endregion

        #endregion

        /// <summary>
        /// Occurs when the background process processes the last page.
        /// </summary>
        event EventHandler<PageCompletedEventArgs> FetchCompleted;

        /// <summary>
        /// Occurs after each page has been fetched.
        /// </summary>
        event EventHandler<PageCompletedEventArgs> PageCompleted;
    }

    /// <summary>
    /// Business object contains a collection of items of the same base type T
    /// that derive from BusinessBase.
    /// <para>
    /// Provides default behavior, overridable per requirement, 
    /// for all collections of business objects. 
    /// V5.20.0419 Added all the ICollection methods.
    /// </para>
    /// </summary>    
    public interface IWin911BusinessObjectCollection<T> : IWin911BusinessObjectCollection, ICollection<T>, INotifyBusy, INotifyUnhandledAsyncException
    {
        /// <summary>
        /// Adds the collection of items to this instance's collection.
        /// </summary>
        /// <param name="range">Items to add.</param>
        void AddRange(IEnumerable<T> range);

        /// <summary>
        /// Adds an array of items to this collection.
        /// </summary>
        /// <param name="range">An array of T to add to this collection.</param>
        /// <param name="isRawAdd">Default false. Set to true to add items
        /// using a RawAdd. This option also suppresses all event and
        /// changed-state handling; it is up to the caller to provide required handling.
        /// Note: RawAdd is faster than an Add. Use it only if there is no danger of
        /// losing the information.
        /// </param>
        void AddRange(T[] range, bool isRawAdd = false);
    }
}
