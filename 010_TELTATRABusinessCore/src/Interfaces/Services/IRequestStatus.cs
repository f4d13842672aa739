/*
 * Declares a status contract. Callers read the module's ModuleStatus, send it a new one, or read a
 * separate health status that uses the same ModuleStatus type.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces.Services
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
