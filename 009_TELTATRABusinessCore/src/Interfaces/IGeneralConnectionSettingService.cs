/*
 * WCF contract for changing general connection settings: update and add take a full
 * GeneralConnectionDto, removal takes only its id, and each returns an awaited GenericResult.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IGeneralConnectionSettingService
    {
            [OperationContract]
            Task<MessageData.GenericResult> UpdateConnection(GeneralConnectionDto connection);
            [OperationContract]
            Task<MessageData.GenericResult> AddConnectionInfo(GeneralConnectionDto connection);
            [OperationContract]
            Task<MessageData.GenericResult> RemoveConnectionInfo(Guid connectionId);
    }
}
