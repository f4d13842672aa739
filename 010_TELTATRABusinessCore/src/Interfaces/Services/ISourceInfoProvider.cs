/*
 * Declares one parameterless operation returning source information as an int inside
 * GenericResult, under the default contract namespace.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract]
    public interface ISourceInfoProvider
    {
        [OperationContract]
        public Task<GenericResult<int>> GetSourceInfo();
    }
}
