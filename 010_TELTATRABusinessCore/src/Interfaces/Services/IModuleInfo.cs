/*
 * Declares a single parameterless operation that returns module information as a ModuleInfo
 * message.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IModuleInfo
    {
        [OperationContract]
        public Task<ModuleInfo> GetModuleInfo();
    }
}
