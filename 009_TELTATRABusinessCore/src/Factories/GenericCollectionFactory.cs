/*
 * Loads CSLA business objects through the DataPortal and returns them as the interface type inside
 * a GenericResult. It can fetch a single object by id, a full collection, a collection for a list
 * of ids, or a collection since a given time. Every method catches exceptions, logs them through
 * Logger and returns them as a failed GenericResult, so callers check Succeeded instead of
 * catching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Csla;
using Csla.Core;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Factories
{
    public class GenericCollectionFactory<TObject, TCollection, TInterface> : IObjectCollectionFactory<TInterface>, IObjectFactory<TInterface>
        where TObject : class, IWin911BusinessObject, TInterface where TCollection : class, IWin911BusinessObjectCollection, IEnumerable<TInterface>
    {
        public async Task<GenericResult<TInterface>> FetchAsync(Guid id)
        {
            try
            {
                var value = await DataPortal.FetchAsync<TObject>(id);
                return new GenericResult<TInterface>(value);
            }
            catch (Exception ex)
            {
                // Logger is a settable property, and the null-conditional call means setting it to
                // null silently turns off logging.
                Logger?.LogException(ex);
                return new GenericResult<TInterface>(ex);
            }
        }

        public async Task<GenericResult<IEnumerable<TInterface>>> FetchAllAsync()
        {
            try
            {
                // The collection is first created empty through the portal, and its own
                // FetchAllAsync then loads it. A failed inner result is passed on as the outer
                // result.
                var collection = await DataPortal.CreateAsync<TCollection>();
                var result = await collection.FetchAllAsync();
                return result.Succeeded ? new GenericResult<IEnumerable<TInterface>>(result.Result.Cast<TInterface>()) : new GenericResult<IEnumerable<TInterface>>(result);
            }
            catch (Exception ex)
            {
                Logger?.LogException(ex);
                return new GenericResult<IEnumerable<TInterface>>(ex);
            }
        }

        public async Task<GenericResult<IEnumerable<TInterface>>> SearchAsync(List<Guid> ids)
        {
            try
            {
                // The id list is wrapped in a MobileList so the data portal can serialize it as
                // the fetch criteria.
                var result = await DataPortal.FetchAsync<TCollection>(new MobileList<Guid>(ids));
                if(result != null)
                    result.IsFullCollection = false;
                return new GenericResult<IEnumerable<TInterface>>(result);
            }
            catch (Exception ex)
            {
                Logger?.LogException(ex);
                return new GenericResult<IEnumerable<TInterface>>(ex);
            }
        }

        public async Task<GenericResult<IEnumerable<TInterface>>> SearchAsync(DateTime lastupDateTime)
        {
            try
            {
                // The date is passed as the fetch criteria to select items by their last update
                // time.
                var result = await DataPortal.FetchAsync<TCollection>(lastupDateTime);
                if (result != null)
                    result.IsFullCollection = false;
                return new GenericResult<IEnumerable<TInterface>>(result);
            }
            catch (Exception ex)
            {
                Logger?.LogException(ex);
                return new GenericResult<IEnumerable<TInterface>>(ex);
            }
        }

        public ILogger Logger { get; set; } = new RuntimeLogger();
    }
}
