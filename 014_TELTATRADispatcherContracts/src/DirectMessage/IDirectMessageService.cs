/*
 * One operation sends a DirectMessageRequest and reports the outcome as a GenericResult.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.Dispatcher.Contracts.DirectMessage
{
    [ServiceContract]
    public interface IDirectMessageService
    {
       [OperationContract]
       Task<GenericResult> SendMessage(DirectMessageRequest directMessageRequest);
    }
}
