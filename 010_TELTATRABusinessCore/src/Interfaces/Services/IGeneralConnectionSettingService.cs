/*
 * Declares the contract that adds, updates and removes general connection settings. Add and update
 * take the full GeneralConnectionDto, while removal takes only its Guid, and each reports its
 * outcome as a GenericResult rather than a bare Task.
 */
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using System.ServiceModel;
using System;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IGeneralConnectionSettingService
    { 
        [OperationContract]
        Task<GenericResult> UpdateConnection(GeneralConnectionDto connection);

        [OperationContract]
        Task<GenericResult> AddConnectionInfo(GeneralConnectionDto connection);

        [OperationContract]
        Task<GenericResult> RemoveConnectionInfo(RequestParameter<Guid> connectionId);
       
    }
}
