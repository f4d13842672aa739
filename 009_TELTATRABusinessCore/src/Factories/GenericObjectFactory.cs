/*
 * Fetches one CSLA object by id through the DataPortal and returns it as TInterface. An exception
 * is logged through the settable Logger and returned as a failed GenericResult instead of being
 * thrown.
 */
using System;
using System.Threading.Tasks;
using Csla;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Factories
{
    public class GenericObjectFactory<TObject, TInterface> : IObjectFactory<TInterface>
        where TObject : class, TInterface, IWin911BusinessObject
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
                Logger?.LogException(ex);
                return new GenericResult<TInterface>(ex);
            }
        }

        public ILogger Logger { get; set; } = new RuntimeLogger();
    }
}
