/*
 * WCF contract with a single synchronous call that returns the module's MessageData ModuleInfo.
 */
using System.ServiceModel;
using MessageData = TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IModuleInfo
    {
        [OperationContract]
        MessageData.ModuleInfo GetModuleInfo();
    }
}
