/*
 * Declares the navigation map contract. Modules report entry points and receive a
 * ModuleInformationCache, look up or report port mismatches through a nullable int in Response<T>,
 * and are listed or removed by type name.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.ContractsCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface INavigationMapService
    {
        [OperationContract]
        public Task<ModuleInformationCache> InformModuleEntryPointToNavigation(ModuleInformation entryPoint);

        [OperationContract]
        public Task<Response<int?>> InformPortMismatch(ModuleInformation moduleType);

        [OperationContract]
        public Task<Response<int?>> GetPort(ModuleInformation moduleType);

        [OperationContract]
        public Task<List<ModuleInformation>> GetAllModulesInformation();

        /// <summary>
        /// Has no OperationContract attribute, so it is not exposed as a service operation, unlike
        /// its siblings.
        /// </summary>
        public Task<ModuleInformationCache> GetModuleInformationCache();

        [OperationContract]
        public Task<GenericResult> RemoveModule(RequestParameter<string> moduleType);
    }
}
