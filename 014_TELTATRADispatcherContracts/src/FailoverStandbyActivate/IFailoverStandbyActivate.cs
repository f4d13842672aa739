/*
 * Two operations switch the failover state to active or to standby, each taking its own request
 * type and returning no result.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace TELTATRA.Dispatcher.Contracts.FailoverStandbyActivate
{
    [ServiceContract]
    public interface IFailoverStandbyActivate
    {
        [OperationContract]
        Task FailoverSetActive(FailoverActiveRequest activeRequest);
        [OperationContract]
        Task FailoverSetStandby(FailoverStandbyRequest standbyRequest);

    }
}
