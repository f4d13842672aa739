/*
 * Declares a service contract whose three subscription operations each return an asynchronous
 * stream of dictionary change events, keyed by Guid and carrying NotificationEvent values.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.Dispatcher.Contracts.ActiveNotificationEventObserver
{
    [ServiceContract]
    public interface IActiveNotificationEventObserver
    {
        [OperationContract]
        IAsyncEnumerable<DictionaryChangedEvent<Guid, NotificationEvent>> Subscribe();

        /// <summary>
        /// These overloads get distinct operation names because service operations are told apart
        /// by name, not by signature.
        /// </summary>
        [OperationContract(Name = "SubscribeStrategies")]
        IAsyncEnumerable<DictionaryChangedEvent<Guid, NotificationEvent>> Subscribe(IEnumerable<Guid> strategies);

        [OperationContract(Name = "SubscribeStrategy")]
        IAsyncEnumerable<DictionaryChangedEvent<Guid, NotificationEvent>> Subscribe(RequestParameter<Guid> filterStrategy);
    }
}
