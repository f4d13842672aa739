/*
 * Batch-oriented bypass contract: additions take request DTOs without an Id, removals take
 * configuration Guids, updates come in single and collection form, and fetches return full
 * configuration DTOs and alarm containers.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.Dispatcher.Contracts.Bypass
{
    [ServiceContract]
    public interface IAlarmBypassService
    {
        [OperationContract]
        Task AddBypassConfigurations(Collection<AlarmBypassConfigAddRequestDto> alarmBypassConfigRequestDtos);

        /// <summary>
        /// Unlike IAlarmBypass, removal here takes bypass configuration ids rather than alarm
        /// container ids.
        /// </summary>
        [OperationContract]
        Task RemoveBypassConfigurations(Collection<Guid> alarmBypassConfigIds);

        [OperationContract]
        Task UpdateBypassConfiguration(AlarmBypassConfigUpdateRequestDto bypassConfigRequestDto);

        [OperationContract]
        Task UpdateBypassConfigurations(Collection<AlarmBypassConfigUpdateRequestDto> alarmBypassConfigRequestDtos);

        [OperationContract]
        Task<Collection<AlarmBypassConfigDto>> FetchBypassConfigurations();

        [OperationContract]
        Task<Collection<AlarmContainerDto>> FetchAlarmContainers();
    }
}
