using System.ServiceModel;
using System.Threading.Tasks;
using System.CodeDom.Compiler;

namespace TELTATRA.BusinessCore.ModuleInformationService
{
    /// <summary>
    /// VS reference to ServiceInformation.
    /// </summary>
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace = "TELTATRA.BusinessCore.Interfaces", ConfigurationName = "ModuleInformationService.IModuleInformation")]
    public interface IModuleInformation
    {

        [OperationContractAttribute(Action = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleInfo", ReplyAction = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleInfoResponse")]
        ModuleInformation GetModuleInfo();

        [OperationContractAttribute(Action = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleInfo", ReplyAction = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleInfoResponse")]
        System.Threading.Tasks.Task<ModuleInformation> GetModuleInfoAsync();

        // CODEGEN: Generating message contract since the operation GetModuleServices is neither RPC nor document wrapped.
        [OperationContractAttribute(Action = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleServices", ReplyAction = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleServicesResponse")]
        ServiceInformation[] GetModuleServices();

        [OperationContractAttribute(Action = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleServices", ReplyAction = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/GetModuleServicesResponse")]
        System.Threading.Tasks.Task<ServiceInformation[]> GetModuleServicesAsync();

        [OperationContractAttribute(Action = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/SetModuleEntryPoints", ReplyAction = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/SetModuleEntryPointsResponse")]
        void SetModuleEntryPoints(ServiceEndpointCacheItem[] cacheItems);

        [OperationContractAttribute(Action = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/SetModuleEntryPoints", ReplyAction = "TELTATRA.BusinessCore.Interfaces/IModuleInformation/SetModuleEntryPointsResponse")]
        System.Threading.Tasks.Task SetModuleEntryPointsAsync(ServiceEndpointCacheItem[] cacheItems);
    }
}
