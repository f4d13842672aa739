/*
 * Replaces the stored module information with a new set of discovered endpoints.
 * SaveCacheItemsAsync first hard-deletes every stored module record through ClearCacheAsync. It
 * then builds and saves one ModuleInformationEdit for each cache item, with the
 * ServiceInformationEdit children made by CreateSvcEntryAsync. The clear must run before the adds
 * so that the store ends up holding only the new items. Nothing here rolls back, so a failure part
 * way through leaves only the items saved up to that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.ModuleInformationBOs;

namespace TELTATRA.BusinessCore.Discovery
{
    /// <summary>
    ///     Makes a copy of the ModuleInfo for each host it is hosted at within configuration utility.
    /// </summary>
    public static class ModuleInformationHelper
    {
        /// <summary>
        /// Save a list of the WCF end points into the database. This does a hard delete of all
        /// ModuleInformation entries.
        /// </summary>
        /// <param name="cacheItems">list of the ModuleInformation and ServiceInformation entries to save</param>
        public static async Task SaveCacheItemsAsync(IEnumerable<ServiceEndpointCacheItem> cacheItems)
        {
            // A null or empty list returns before the clear, so the existing entries stay
            // untouched.
            if (cacheItems == null || !cacheItems.Any())
            {
                return;
            }

            await ClearCacheAsync();

            foreach (var item in cacheItems)
            {
                GenericResult added = await AddItemToCacheAsync(item);
                // The first item that fails to be created stops the loop with an exception; items
                // already saved remain, and later ones are never written.
                if (!added.Succeeded)
                {
                    throw new InvalidOperationException("Failed to save a module information cache item.");
                }
            }
        }

        private static async Task<GenericResult> AddItemToCacheAsync(ServiceEndpointCacheItem item)
        {
            GenericResult<ModuleInformationEdit> newItem = await ModuleInformationEdit.CreateAsync();
            if (!newItem.Succeeded)
            {
                // A failed create is passed back as it is, which makes SaveCacheItemsAsync throw.
                return newItem;
            }

            newItem.Result.System = item.ModuleInfo.System;
            newItem.Result.Type = item.ModuleInfo.Type;
            newItem.Result.ModuleFriendlyName = item.ModuleInfo.FriendlyName;
            newItem.Result.SubSystem = item.ModuleInfo.PeerGroup;
            newItem.Result.ModuleVersion = item.ModuleInfo.Version;
            newItem.Result.ModuleGroupType = item.ModuleInfo.ModuleGroupType;

            foreach (var svc in item.ServiceInfo)
            {
                GenericResult<ServiceInformationEdit> entry = await CreateSvcEntryAsync(svc);
                // Services whose entry cannot be created are skipped without notice, so a module
                // may be saved with fewer services than it listed.
                if (entry.Succeeded)
                {
                    newItem.Result.ServiceInformations.Add(entry.Result);
                }
            }

            await newItem.Result.SaveAndMergeAsync();
            return new GenericResult(true);
        }

        private static async Task<GenericResult<ServiceInformationEdit>> CreateSvcEntryAsync(ServiceInformation svc)
        {
            var newSvc = await ServiceInformationEdit.CreateAsync();
            if (!newSvc.Succeeded)
            {
                return newSvc;
            }

            newSvc.Result.ContractName = svc.Contract;
            newSvc.Result.Location = svc.Location;
            return newSvc;
        }

        /// <summary>
        /// Removes all ModuleInformation and ServiceInformation entries. This is a hard delete.
        /// </summary>
        private static async Task ClearCacheAsync()
        {
            try
            {
                var info = await ModuleInformationEditCollection.FetchAllAsync(FetchCallbackOn.FetchComplete);
                if (!info.Succeeded)
                {
                    // If fetching the stored modules fails, nothing is deleted, and the save goes
                    // on to add the new items on top of whatever is already there.
                    return;
                }

                foreach (var mod in info.Result)
                {
                    await mod.DeleteAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, 0, (int)WIN911Exception.GeneralLogException);
                // The exception is logged and then rethrown, so SaveCacheItemsAsync aborts before
                // adding anything.
                throw;
            }
        }
    }
}
