/*
 * WCF contract to read a module's status, set it from a ModuleStatus value, and read a separate
 * health status, all as awaited tasks.
 */
using TELTATRA.BusinessCore.MessageData;
using System.ServiceModel;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IRequestStatus
    {
        [OperationContract]
        Task<ModuleStatus> GetModuleStatus();
        [OperationContract]
        Task UpdateModuleStatus(ModuleStatus status);
        [OperationContract]
        Task<ModuleStatus> GetModuleHealthStatus();
    }
}
