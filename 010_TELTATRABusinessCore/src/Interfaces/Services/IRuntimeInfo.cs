/*
 * Declares one operation asking the implementer to refresh its service cache, with no data
 * returned.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IRuntimeInfo
    {
        [OperationContract]
        public Task RefreshServiceCache();
    }
}
