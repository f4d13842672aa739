/*
 * Service contract for bypass configurations: a whole collection can be saved, single entries
 * added or removed, and both configurations and alarm containers fetched.
 */
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData.Requests;

namespace TELTATRA.Dispatcher.Contracts.Bypass
{
    [ServiceContract]
    public interface IAlarmBypass
    {
        [OperationContract]
        Task SaveBypassConfiguration(Collection<AlarmBypassConfigDto> configs);

        [OperationContract]
        Task AddBypassConfiguration(AlarmBypassConfigDto config);

        /// <summary>
        /// Removal is keyed by an alarm container Guid wrapped in RequestParameter, not by
        /// configuration Id.
        /// </summary>
        [OperationContract]
        Task RemoveBypassConfiguration(RequestParameter<global::System.Guid> alarmContainerId);

        [OperationContract]
        Task<Collection<AlarmBypassConfigDto>> FetchBypassConfiguration();

        [OperationContract]
        Task<Collection<AlarmContainerDto>> FetchAlarmContainers();
    }
}
