/*
 * Declares a system information contract that returns subscription license details and the system
 * culture code, each wrapped in GenericResult<T>, under the default contract namespace.
 */
using Grpc.Core;
using ProtoBuf.Grpc;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ContractsCore.DTOs;

namespace TELTATRA.ContractsCore.Services
{
    [ServiceContract]
    public interface ISystemInfoService
    {
        [OperationContract]
        public Task<GenericResult<SubscriptionLicenseInfoDto>> GetSystemSubscriptionLicenseInfo();

        [OperationContract]
        public Task<GenericResult<string>> GetSystemCultureCode();
    }
}
