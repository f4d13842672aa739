using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Provides service methods needed to retrieve
    /// source information. Reformatted (e.g. partial GeneralItem
    /// info, complete Command list for a script, etc.) to 
    /// help with performance and security.
    /// </summary>
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface ISourceService
    {
        #region General Alarm Subscriptions

        /// <summary>
        /// Retrieves a general alarm subscription
        /// and returns the data in a DTO.
        /// </summary>
        /// <param name="id">Identifies the general alarm subscription to retrieve.</param>
        /// <returns>Data Transfer Object containing the general alarm subscription's values.</returns>
        [OperationContract]
        Task<GeneralAlarmSubscriptionDto> FetchGeneralAlarmSubscription(Guid id);

        /// <summary>
        /// Retrieves selected general alarm subscriptions
        /// and returns the data in a collection of DTOs.
        /// </summary>
        /// <param name="ids">Identifies the general alarm subscription to retrieve.</param>
        /// <returns>Collection of general alarm subscription's values.</returns>
        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>> FetchGeneralAlarmSubscriptions(Collection<Guid> ids);

        /// <summary>
        /// Retrieves all general alarm subscription records
        /// in paged chunks and returns the data in a DTO.
        /// VR 1271 Changed the return type to Collection.
        /// </summary>
        /// <param name="pageNumber">0-based index of page to receive</param>
        /// <param name="pageRows">Number of rows in a page</param>
        /// <returns>Collection of general alarm subscription's values.</returns>
        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>> FetchGeneralAlarmSubscriptionsPage(int pageNumber, int pageRows);

        /// <summary>
        /// Retrieves all General Alarm Subscriptions and 
        /// returns the data in a DTO.
        /// </summary>
        /// <returns>Data Transfer Object containing all the general alarm subscriptions' values.</returns>
        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>> FetchAllGeneralAlarmSubscriptions();

        #endregion

        #region Camera Strategies

        /// <summary>
        /// Retrieves the trigger subscriptions of the given strategy and returns the data in DTOs.
        /// </summary>
        /// <param name="strategyId">Identifies the strategy whose triggers are retrieved.</param>
        /// <returns>Collection of the triggering general alarm subscriptions' values.</returns>
        [OperationContract]
        Task<Collection<GeneralAlarmSubscriptionDto>> FetchTriggers(Guid strategyId);

        #endregion

        #region General Items

        /// <summary>
        /// Retrieves a general item and returns the data in a DTO.
        /// </summary>
        /// <param name="id">Identifies the general item to retrieve.</param>
        /// <returns>Data Transfer Object containing the general item's values.</returns>
        [OperationContract]
        Task<GeneralItemDto> FetchGeneralItem(Guid id);

        /// <summary>
        /// Retrieves selected general items and returns
        /// the data in a collection of DTOs.
        /// </summary>
        /// <param name="ids">Identifies the general items to retrieve.</param>
        /// <returns>Collection containing the requested general item's values.</returns>
        [OperationContract]
        Task<Collection<GeneralItemDto>> FetchGeneralItems(Collection<Guid> ids);

        /// <summary>
        /// Retrieves all general item records in paged chunks
        /// and returns the data in a DTO.
        /// VR 1271 Changed the return type to Collection.
        /// </summary>
        /// <param name="pageNumber">0-based index of page to receive</param>
        /// <param name="pageRows">Number of rows in a page</param>
        /// <returns>Collection containing all the general item's values.</returns>
        [OperationContract]
        Task<Collection<GeneralItemDto>> FetchGeneralItemsPage(int pageNumber, int pageRows);

        /// <summary>
        /// Retrieves all General Items and 
        /// returns the data in a DTO.
        /// </summary>
        /// <returns>Data Transfer Object containing all the general items' values.</returns>
        [OperationContract]
        Task<Collection<GeneralItemDto>> FetchAllGeneralItems();

        #endregion

        #region Message Labels

        /// <summary>
        /// Retrieves all this message labels' utilizers (their Ids).
        /// </summary>
        /// <param name="labelId">Identifies the message label.</param>
        /// <returns>Collection of the message label's utilizers.</returns>
        [OperationContract]
        Task<Collection<UtilizerDto>> FetchLabelUtilizers(Guid labelId);

        #endregion
    }
}
