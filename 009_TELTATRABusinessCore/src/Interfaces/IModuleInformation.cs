/*
 * WCF contract describing a module. Its information and its list of services are read
 * synchronously, while SetModuleEntryPoints takes service endpoint cache items and is awaited.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IModuleInformation
    {
        [OperationContract]
        ModuleInformation GetModuleInfo();
        [OperationContract]
        List<ServiceInformation> GetModuleServices();
        [OperationContract]
        Task SetModuleEntryPoints(List<ServiceEndpointCacheItem> cacheItems);
    }
}
