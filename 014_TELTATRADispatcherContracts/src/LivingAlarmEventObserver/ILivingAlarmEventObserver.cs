/*
 * Two streaming subscriptions deliver dictionary change events keyed by UniqueAlarmId with
 * LivingAlarmEvent values, either for all alarms or for a set of strategy Guids.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.Dispatcher.Contracts.LivingAlarmEventObserver
{
    [ServiceContract]
    public interface ILivingAlarmEventObserver
    {
        [OperationContract]
        IAsyncEnumerable<DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent>> SubscribeAll(ProtoBuf.Grpc.CallContext context = default);

        /// <summary>
        /// The strategy Guids arrive wrapped in a RequestParameter, and CallContext is optional.
        /// </summary>
        [OperationContract]
        IAsyncEnumerable<DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent>> SubscribeStrategies(RequestParameter<IEnumerable<Guid>> strategies, ProtoBuf.Grpc.CallContext context = default);
    }
}
