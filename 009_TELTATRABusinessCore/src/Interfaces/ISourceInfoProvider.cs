/*
 * WCF contract with one awaited operation that returns an integer source info value wrapped in
 * GenericResult.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using MessageData = TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface ISourceInfoProvider
    {
        [OperationContract]
        Task<MessageData.GenericResult<int>> GetSourceInfo();
    }
}
