/*
 * Declares the active/standby switching contract. It reports through Response<bool> whether the
 * instance is active and sets it active or standby, with separate fail-over variants. Both
 * activate calls take a bool named reset, wrapped in RequestParameter.
 */
using Grpc.Core;
using ProtoBuf.Grpc;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;


namespace TELTATRA.ContractsCore.Services
{
    [ServiceContract]
    public interface IStandbyActivate
    {
        [OperationContract]
        public Task<Response<bool>> IsActive();

        [OperationContract]
        public Task SetActive(RequestParameter<bool> reset);

        [OperationContract]
        public Task SetStandby();

        [OperationContract]
        public Task FailOverSetActive(RequestParameter<bool> reset);

        [OperationContract]
        public Task FailOverSetStandby();
    }
}
