/*
 * Declares a contract that receives a ModuleInformationCache of module entry points and offers a
 * parameterless port test.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.ContractsCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract]
    public interface IModuleMapService
    {
        [OperationContract]
        public Task UpdateModulesEntryPoint(ModuleInformationCache modules);

        [OperationContract]
        public Task TestModulePort();
    }
}
