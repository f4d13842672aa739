/*
 * WCF contract that serves a module's UI package, either as a ModuleUiComponentDto or as zip bytes
 * inside a GenericResult. It also accepts culture code changes and replies with a bool.
 */
using TELTATRA.BusinessCore.MessageData;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IGuiHost
    {
        /// <summary>
        /// GetZip is synchronous, unlike GetZipFile.
        /// </summary>
        [OperationContract]
        ModuleUiComponentDto GetZip();
        [OperationContract]
        Task<GenericResult<byte[]>> GetZipFile();
        [OperationContract]
        bool CultureCodeUpdated(string cultureCode);
    }
}
