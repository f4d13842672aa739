/*
 * WCF contract for reading dispatcher configuration as DTOs. Labels, roles, strategies and
 * schedules each get the same four asynchronous fetches: by single id, by id collection, by page
 * and all at once. A group of utilizer queries is keyed by connection or report id.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IDispatcherService
    {
        [OperationContract]
        Task<LabelDto> FetchLabel(Guid id);
        [OperationContract]
        Task<Collection<LabelDto>> FetchLabels(Collection<Guid> ids);
        /// <summary>
        /// Page fetches select rows by a page number and a page size in rows, rather than by ids.
        /// </summary>
        [OperationContract]
        Task<Collection<LabelDto>> FetchLabelsPage(int pageNumber, int pageRows);
        [OperationContract]
        Task<Collection<LabelDto>> FetchAllLabels();
        [OperationContract]
        Task<RoleDto> FetchRole(Guid id);
        [OperationContract]
        Task<Collection<RoleDto>> FetchRoles(Collection<Guid> ids);
        [OperationContract]
        Task<Collection<RoleDto>> FetchRolesPage(int pageNumber, int pageRows);
        [OperationContract]
        Task<Collection<RoleDto>> FetchAllRoles();
        [OperationContract]
        Task<StrategyDto> FetchStrategy(Guid id);
        [OperationContract]
        Task<Collection<StrategyDto>> FetchStrategies(Collection<Guid> ids);
        [OperationContract]
        Task<Collection<StrategyDto>> FetchStrategiesPage(int pageNumber, int pageRows );
        [OperationContract]
        Task<Collection<StrategyDto>> FetchAllStrategies();
        [OperationContract]
        Task<ScheduleDto> FetchSchedule(Guid id);
        [OperationContract]
        Task<Collection<ScheduleDto>> FetchSchedules(Collection<Guid> ids);
        [OperationContract]
        Task<Collection<ScheduleDto>> FetchSchedulesPage(int pageNumber, int pageRows);
        [OperationContract]
        Task<Collection<ScheduleDto>> FetchAllSchedules();
        /// <summary>
        /// FetchUtilizers and FetchConnectionUtilizers take the same parameters: a connection id
        /// plus a module type string.
        /// </summary>
        [OperationContract]
        Task<Collection<UtilizerDto>> FetchUtilizers(System.Guid connectionId, string moduleType );
        [OperationContract]
        Task<Collection<UtilizerDto>> FetchConnectionUtilizers(System.Guid connectionId, string moduleType);
        /// <summary>
        /// Report utilizers are looked up by report id alone, without a module type.
        /// </summary>
        [OperationContract]
        Task<Collection<UtilizerDto>> FetchReportUtilizers(System.Guid reportId);
        /// <summary>
        /// HasUtilizers takes several connection ids at once and returns a Guid collection rather
        /// than one flag per id.
        /// </summary>
        [OperationContract]
        Task<Collection<Guid>> HasUtilizers(Collection<Guid> connectionIds, string moduleType);
    }
}
