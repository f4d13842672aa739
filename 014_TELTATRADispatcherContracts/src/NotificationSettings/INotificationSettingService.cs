/*
 * Service contract for notification settings: basic tactics can be listed, named, fetched by Guid,
 * added, updated and removed; general connections can be listed, added, updated and removed; roles
 * and schedules can only be listed.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.Dispatcher.Contracts.NotificationSettings
{
    [ServiceContract]
    public interface INotificationSettingService
    {
        [OperationContract]
        Task<List<BasicTacticDto>> GetAllBasicTactics();
        /// <summary>
        /// Returns only Id and Name pairs, lighter than GetAllBasicTactics, which returns full
        /// tactics with their callouts.
        /// </summary>
        [OperationContract]
        Task<List<KeyName>> GetBasicTacticNames();
        /// <summary>
        /// Single Guid arguments are wrapped in RequestParameter.
        /// </summary>
        [OperationContract]
        Task<BasicTacticDto> GetBasicTactic(RequestParameter<Guid> id);
        [OperationContract]
        Task<List<GeneralConnectionDto>> GetAllGeneralConnections();
        [OperationContract]
        Task<List<RoleDto>> GetAllRoles();
        [OperationContract]
        Task<List<ScheduleDto>> GetAllSchedule();
        /// <summary>
        /// Each operation that changes data returns a GenericResult, while the reads return DTOs or
        /// lists directly.
        /// </summary>
        [OperationContract]
        Task<GenericResult> UpdateBasicTactic(BasicTacticDto basicTactic);
        [OperationContract]
        Task<GenericResult> UpdateConnectionInfo(GeneralConnectionDto connection);
        [OperationContract]
        Task<GenericResult> AddBasicTactic(BasicTacticDto basicTactic);
        [OperationContract]
        Task<GenericResult> RemoveBasicTactic(RequestParameter<Guid> basicTacticId);
        [OperationContract]
        Task<GenericResult> AddConnectionInfo(GeneralConnectionDto connection);
        [OperationContract]
        Task<GenericResult> RemoveConnectionInfo(RequestParameter<Guid> connectionId);
    }
}
