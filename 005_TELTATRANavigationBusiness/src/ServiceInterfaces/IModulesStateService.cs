/*
 * Defines a service contract through which a client, identified by a Guid wrapped in a
 * RequestParameter, reads module states as an asynchronous stream and can stop its session.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;

namespace TELTATRA.Navigation.Business.ServiceInterfaces
{
    /// <summary>
    /// The Navigation runtime's module-state service (code-first gRPC form of Interfaces.IModulesStateService)
    /// </summary>
    [ServiceContract(Namespace = "TELTATRA.Navigation.Business.Interfaces")]
    public interface IModulesStateService
    {
        /// <summary>
        /// Each streamed item is a whole List of ModuleStatus values, not a single status.
        /// </summary>
        [OperationContract]
        IAsyncEnumerable<List<ModuleStatus>> GetModuleStates(RequestParameter<Guid> clientId);

        [OperationContract]
        Task StopSession(RequestParameter<Guid> clientId);
    }
}
