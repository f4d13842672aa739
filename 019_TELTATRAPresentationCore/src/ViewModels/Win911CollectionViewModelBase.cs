/*
 * Refreshes a collection view model by fetching its collection through the CSLA data portal,
 * either whole or filtered by a set of ids. Every overload hands a fetch delegate to RefreshAsync
 * and wraps that in Run.Safe, so each refresh reports through a GenericResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Csla;
using Csla.Core;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.ViewModels
{
    public abstract class Win911CollectionViewModelBase<TCollectionViewModel, TCollection> :
        Win911ViewModel<TCollectionViewModel, TCollection>,
        IWin911CollectionViewModel<TCollection>
        where TCollectionViewModel : IWin911CollectionViewModel<TCollection>
        where TCollection : IWin911BusinessObjectCollection
    {
        /// <summary>
        /// Exposes the inherited Model through the typed interface.
        /// </summary>
        TCollection IWin911ViewModel<TCollection>.Model => Model;

        /// <summary>
        /// Exposes the inherited IsBusy through the untyped interface.
        /// </summary>
        bool IWin911ViewModel.IsBusy => IsBusy;

        public override async Task<GenericResult> RefreshVM()
        {
            return await Run.Safe<TCollection>(() => Fetch());
        }

        /// <summary>
        /// Wraps the single id in a one-element array and reuses the id-list overload.
        /// </summary>
        public virtual async Task<GenericResult> RefreshVM(Guid id)
        {
            return (await RefreshVM(new Guid[] {id}));
        }

        /// <summary>
        /// Both arguments go unread here; the data portal is called with no criteria, as in the
        /// parameterless overload.
        /// </summary>
        public virtual async Task<GenericResult> RefreshVM(DateTime lastFetchTime, List<Guid> deletedGuids)
        {
            return await Run.Safe<TCollection>(() => RefreshAsync<TCollection>(async () =>
                await DataPortal.FetchAsync<TCollection>()));
        }

        public virtual async Task<GenericResult> RefreshVM(IEnumerable<Guid> ids)
        {
            return await Run.Safe<TCollection>(() => RefreshAsync<TCollection>(async () =>
                await DataPortal.FetchAsync<TCollection>(new MobileList<Guid>(ids))));
        }

        private Task<TCollection> Fetch() => RefreshAsync<TCollection>(async () => await DataPortal.FetchAsync<TCollection>());
    }
}
