/*
 * A collection view model that raises Refreshing and Refreshed, exposes IsLoaded, and can refresh
 * either the given ids or from a last fetch time with a list of deleted ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IWin911CollectionViewModel<T> : IWin911ViewModel<T>
    {
        event EventHandler<EventArgs> Refreshing;
        event EventHandler<EventArgs> Refreshed;
        bool IsLoaded { get; }
        Task<GenericResult> RefreshVM(IEnumerable<Guid> ids);
        Task<GenericResult> RefreshVM(DateTime lastFetchTime, List<Guid> deletedGuids);
    }
}
