/*
 * Service contract for alarm actions: acknowledge, shelve and unshelve, singly or by group, each
 * returning Task<GenericResult>; the explicit Namespace fixes the contract's XML namespace in
 * place of the framework default.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ExcludeFromCodeCoverage]
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IAlarmAction
    {
        [OperationContract]
        Task<GenericResult> RequestAck(AckRequestData ackRequestData);

        /// <summary>
        /// Shelve and Unshelve share one request type, and the two group operations share another.
        /// </summary>
        [OperationContract]
        Task<GenericResult> Shelve(ShelveRequestData requestData);

        [OperationContract]
        Task<GenericResult> Unshelve(ShelveRequestData requestData);

        [OperationContract]
        Task<GenericResult> ShelveGroup(ShelveGroupRequestData requestData);

        [OperationContract]
        Task<GenericResult> UnshelveGroup(ShelveGroupRequestData requestData);
    }
}
