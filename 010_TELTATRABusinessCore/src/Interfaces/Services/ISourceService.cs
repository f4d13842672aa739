/*
 * Declares the source's query contract. General alarm subscriptions, general items and alarm
 * containers are each fetched by Guid, by a Guid collection, or as a page. Subscriptions and items
 * can also be fetched all at once, while alarm containers have no fetch-all. Two extra lookups
 * return subscriptions for a strategy Guid and utilizers for a label Guid.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData.Requests.SourceService;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface ISourceService
    {
        [OperationContract]
        Task<GeneralAlarmSubscriptionDto> FetchGeneralAlarmSubscription(RequestParameter<Guid> alarmId);

        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>> FetchGeneralAlarmSubscriptions(RequestParameter<Collection<Guid>> ids);

        /// <summary>
        /// Subscriptions page with GeneralAlarmPageRequest and items with GeneralItemPageRequest,
        /// while alarm containers use the plain PageRequest, so each page type changes
        /// independently.
        /// </summary>
        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>> FetchGeneralAlarmSubscriptionsPage(GeneralAlarmPageRequest generalAlarmPageRequest);        

        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>> FetchAllGeneralAlarmSubscriptions();

        /// <summary>
        /// Returns the same GeneralAlarmSubscriptionDto collection as the other subscription
        /// fetches, selected by a strategy Guid.
        /// </summary>
        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>>FetchTriggers(RequestParameter<Guid> strategyId);

        [OperationContract]
        Task<GeneralItemDto> FetchGeneralItem(RequestParameter<Guid> id);

        [OperationContract]
        Task<Collection<GeneralItemDto>> FetchGeneralItems(RequestParameter<Collection<Guid>> ids);

        [OperationContract]
        Task<Collection<GeneralItemDto>> FetchGeneralItemsPage(GeneralItemPageRequest generalItemPageRequest);       

        [OperationContract]
        Task<Collection<GeneralItemDto>> FetchAllGeneralItems();

        [OperationContract]
        Task<AlarmContainerDto> FetchAlarmContainer(RequestParameter<Guid> id);

        [OperationContract]
        Task<Collection<AlarmContainerDto>> FetchAlarmContainers(RequestParameter<Collection<Guid>> ids);

        [OperationContract]
        Task<Collection<AlarmContainerDto>> FetchAlarmContainersPage(PageRequest pageRequest);

        [OperationContract]
        Task<Collection<UtilizerDto>> FetchLabelUtilizers(RequestParameter<Guid> labelId);        
    }
}
