/*
 * Declares the dispatcher's query contract. Labels, roles, strategies and schedules each get the
 * same four operations: one item by Guid, several by a collection of Guids, a page described by
 * PageRequest, and the whole set. Utilizer lookups and an existence check follow. Every list comes
 * back as Collection<T>, and ids are wrapped in RequestParameter<T>, so each operation takes at
 * most one argument.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData.Requests.DispatcherService;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]    
    public interface IDispatcherService
    {
        [OperationContract]
        Task<LabelDto> FetchLabel(RequestParameter<Guid> labelId);

        [OperationContract]
        Task<Collection<LabelDto>> FetchLabels(RequestParameter<Collection<Guid>> labelIds);

        /// <summary>
        /// The contract fixes only the result shape: a page comes back as the same DTO collection
        /// type as the by-id and fetch-all variants.
        /// </summary>
        [OperationContract]
        Task<Collection<LabelDto>> FetchLabelsPage(PageRequest pageRequest);        

        [OperationContract]
        Task<Collection<LabelDto>> FetchAllLabels();

        [OperationContract]
        Task<RoleDto> FetchRole(RequestParameter<Guid> roleId);

        [OperationContract]
        Task<Collection<RoleDto>> FetchRoles(RequestParameter<Collection<Guid>> roleIds);

        [OperationContract]
        Task<Collection<RoleDto>> FetchRolesPage(PageRequest pageRequest);        

        [OperationContract]
        Task<Collection<RoleDto>> FetchAllRoles();

        [OperationContract]
        Task<StrategyDto> FetchStrategy(RequestParameter<Guid> notificationPolicyId);

        [OperationContract]
        Task<Collection<StrategyDto>> FetchStrategies(RequestParameter<Collection<Guid>> notificationPoliciesIds);

        [OperationContract]
        Task<Collection<StrategyDto>> FetchStrategiesPage(PageRequest pageRequest);        

        [OperationContract]
        Task<Collection<StrategyDto>> FetchAllStrategies();

        [OperationContract]
        Task<ScheduleDto> FetchSchedule(RequestParameter<Guid> scheduleId);

        [OperationContract]
        Task<Collection<ScheduleDto>> FetchSchedules(RequestParameter<Collection<Guid>> scheduleIds);

        [OperationContract]
        Task<Collection<ScheduleDto>> FetchSchedulesPage(PageRequest pageRequest);        

        [OperationContract]
        Task<Collection<ScheduleDto>> FetchAllSchedules();

        [OperationContract]
        Task<Collection<UtilizerDto>> FetchUtilizers(ConnectionUtilizersRequest connectionUtilizersRequest);

        /// <summary>
        /// Takes the same ConnectionUtilizersRequest type as FetchUtilizers, so a change to that
        /// request class affects both operations.
        /// </summary>
        [OperationContract]
        Task<Collection<UtilizerDto>> FetchConnectionUtilizers(ConnectionUtilizersRequest connectionUtilizersRequest);                                                                                                  

        [OperationContract]
        Task<Collection<UtilizerDto>> FetchReportUtilizers(RequestParameter<Guid> reportId);

        /// <summary>
        /// Answers with a collection of Guids rather than a bool, so the caller gets ids back
        /// instead of a single yes or no.
        /// </summary>
        [OperationContract]
        Task<Collection<Guid>> HasUtilizers(HasConnectionUtilizersRequest hasUtilizersRequest);

    }
}
