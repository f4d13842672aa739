using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.ContractsCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IGuiHost
    {

        [OperationContract]
        public Task<ModuleUiComponentDto> GetModuleUiComponent();


        /// <summary>
        /// Gets a compressed zip file containing the module's HTML files as a part of Module State.
        /// </summary>
        /// <returns>A byte[] containing the zip file.</returns>
        [OperationContract]
        public Task<GenericResult<byte[]>> GetZipFile();

        [OperationContract]
        public Task<GenericResult> CultureCodeUpdated(RequestParameter<string> cultureCode);
    }
}
