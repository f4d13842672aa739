/*
 * Loads business-object collections through the CSLA DataPortal. Each call is wrapped in Run.Safe,
 * so failures come back as unsuccessful GenericResult values instead of exceptions. FetchAllAsync
 * creates an empty collection, fetches the first page and then the rest. It awaits the rest only
 * when asked to or when running on the server. FetchPageAsync loads one page by PagedCriteria, and
 * the SearchAsync overloads load by id list, by date or by SearchCriteria. ServerExecution, on the
 * server only, runs a function under a temporary DAL factory setting and then restores the
 * original.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Csla;
using Csla.Core;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Exceptions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class Win911ListExtension
    {
        public static async Task<GenericResult<T>> FetchAllAsync<T>(
            FetchCallbackOn returnOn = FetchCallbackOn.ReturnEndOfExecution,
            Guid? parentId = null,
            int? pageSize = null)
            where T : IWin911BusinessObjectCollection
        {
            // On the server the caller's choice is overridden, so all pages are awaited before the
            // method returns.
            returnOn = Helpers.ModuleSettings.IsServer
                ? FetchCallbackOn.ReturnEndOfExecution
                : returnOn;

            var collection = await Run.Safe<T>(DataPortal.CreateAsync<T>).ConfigureAwait(true);
            if (!collection.Succeeded)
                return collection;

            var firstPage = await collection.Result.FetchFirstPageAsync(parentId, pageSize).ConfigureAwait(true);
            // A failed first page still returns the created collection as Result, alongside the
            // failure.
            if (!firstPage.Succeeded)
                return new GenericResult<T>(firstPage) { Result = collection.Result };

            // All has been loaded, don't fetch a second page
            if (collection.Result.IsFullCollection)
                return collection;

            // The fetch is started here without an await. With any other returnOn value the method
            // returns while the remaining pages load, and their outcome is not part of this
            // result.
            var allItems = collection.Result.FetchAllPagedAsync(1, parentId, pageSize);

            if (returnOn == FetchCallbackOn.ReturnEndOfExecution)
            {
                var fetched = await allItems.ConfigureAwait(true);
                if (!fetched.Succeeded)
                {
                    return new GenericResult<T>(fetched) { Result = collection.Result };
                }
            }

            return collection;
        }

        public static async Task<GenericResult<T>> FetchPageAsync<T>(PagedCriteria criteria)
            where T : class, IWin911BusinessObjectCollection, ICollection
        {
            var result = await Run.Safe(() => DataPortal.FetchAsync<T>(criteria)).ConfigureAwait(true);
            if (result.Succeeded)
            {
                // A page shorter than PageSize marks the end. With PageSize 50, a page of 30 items
                // sets IsFullCollection to true, while exactly 50 leaves it false.
                result.Result.IsFullCollection = result.Result.Count < criteria.PageSize;
            }
            return result;
        }

        public static async Task<GenericResult<T>> SearchAsync<T>(IEnumerable<Guid> ids)
            where T : IWin911BusinessObjectCollection
        {
            // MobileList is CSLA's serializable list type, so the ids can travel to the DataPortal
            // as criteria.
            var result = await Run.Safe(() => DataPortal.FetchAsync<T>(new MobileList<Guid>(ids))).ConfigureAwait(true);
            return result;
        }

        public static async Task<GenericResult<TCollection>> SearchAsync<TCollection, TObject>(DateTime newerThan)
            where TCollection : IWin911BusinessObjectCollection<TObject>, IEnumerable<TObject>
        {
            var result = await Run.Safe(() => DataPortal.FetchAsync<TCollection>(newerThan)).ConfigureAwait(true);
            return result;
        }

        public static async Task<GenericResult<TCollection>> SearchAsync<TCollection, TObject>(SearchCriteria<TObject> criteria)
            where TCollection : ObservableBindingList<TObject>
        {
            var result = await Run.Safe(() => DataPortal.FetchAsync<TCollection>(criteria)).ConfigureAwait(true);
            return result;
        }

        public static async Task<T> ServerExecution<T>(string originalDalFactory, string tempDalFactory, Action<string> setDalFactory, Func<Task<T>> function)
        {
            // On the client the DAL factory is left untouched and the function simply runs.
            if (Helpers.ModuleSettings.IsClient)
                return await function.Invoke().ConfigureAwait(true);

            try
            {
                setDalFactory(tempDalFactory);
                return await function.Invoke().ConfigureAwait(true);
            }
            finally
            {
                // The finally block restores the original factory even when the function throws.
                setDalFactory(originalDalFactory);
            }
        }
    }
}
