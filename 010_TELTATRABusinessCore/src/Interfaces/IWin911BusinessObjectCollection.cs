using Csla;
using Csla.Core;
using Csla.Serialization.Mobile;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IWin911BusinessObjectCollection : IBusinessObject, IEnumerable, IComparable, IMobileObject, IBusinessObjectCollectionMethod<IWin911BusinessObjectCollection>
    {
        bool RaiseListChangedEvents { get; set; }
        bool IsFullCollection { get; set; }
        string DalFactoryType { get; }
        Task RefreshAsync();
        Task RefreshAsync(List<Guid> ids);
        Task<GenericResult> FetchAllPagedAsync(int startPage = 0, Guid? parentId = null, int? pageSize = null);
        Task<GenericResult> FetchFirstPageAsync(Guid? parentId = null, int? pageSize = null);

        void StopPagedFetch();
        event System.EventHandler<PageCompletedEventArgs> FetchCompleted;
        /// <summary>
        /// Event gets fired when the page has completed loading. Provides information useful to determine if a retrieval should continue for a paged update.
        /// </summary>
        event System.EventHandler<PageCompletedEventArgs> PageCompleted;
    }

    /// <summary>
    /// Defines the basic functionality for adding things to a list and iterating those items.
    /// </summary>
    /// <typeparam name="T">Parameterized type of the list items.</typeparam>
    [ExcludeFromCodeCoverage]
    public interface IWin911BusinessObjectCollection<T> : IWin911BusinessObjectCollection, ICollection<T>, INotifyBusy, INotifyUnhandledAsyncException
    {
        void AddRange(IEnumerable<T> range);

    }
}
