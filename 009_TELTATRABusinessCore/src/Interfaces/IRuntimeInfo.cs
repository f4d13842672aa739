/*
 * WCF contract with one awaited operation that asks the runtime to refresh its service cache.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IRuntimeInfo
    {
        [OperationContract]
        Task RefreshServiceCache();
    }
}
