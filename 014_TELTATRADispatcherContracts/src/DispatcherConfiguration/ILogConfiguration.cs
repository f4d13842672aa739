/*
 * Single operation that returns the log connection string wrapped in a GenericResult<string>.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.Dispatcher.Contracts.DispatcherConfiguration
{
    [ServiceContract]
    public interface ILogConfiguration
    {
        [OperationContract]
        Task<GenericResult<string>> GetLogConnectionString();
    }
}
