/*
 * Contract with a server stream of live status results and a one-shot failover license check; the
 * default CallContext lets callers omit it.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using ProtoBuf.Grpc;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.Dispatcher.Contracts
{
    [ServiceContract]
    public interface IStandbyActivateObserver
    {
        [OperationContract]
        IAsyncEnumerable<GenericResult<bool>> GetLiveStatus(CallContext context = default);

        [OperationContract]
        Task<GenericResult<bool>> CheckFailoverLicense();
    }
}
