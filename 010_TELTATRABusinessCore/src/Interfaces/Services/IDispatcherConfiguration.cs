/*
 * Service contract of change notices for a schedule, a connection, and notification policies,
 * basic tactics and tactics that are added, updated or removed. Each operation returns a plain
 * Task with no result value, and most take a RequestParameter<Guid> carrying one id.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData.Requests.DispatcherConfiguration;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ExcludeFromCodeCoverage]
    [ServiceContract]
    public interface IDispatcherConfiguration
    {
        [OperationContract]
        Task ScheduleUpdated(RequestParameter<Guid> scheduleID);

        /// <summary>
        /// Unlike the other operations, this one takes a dedicated ConnectionUpdateRequest rather
        /// than a single Guid parameter.
        /// </summary>
        [OperationContract]
        Task ConnectionUpdated(ConnectionUpdateRequest request);

        [OperationContract]
        Task NotificationPolicyAddedOrUpdated(RequestParameter<Guid> notificationPolicyId);

        [OperationContract]
        Task NotificationPolicyRemoved(RequestParameter<Guid> notificationPolicyId);

        [OperationContract]
        Task BasicTacticAddedOrUpdated(RequestParameter<Guid> basicTacticId);

        [OperationContract]
        Task BasicTacticRemoved(RequestParameter<Guid> basicTacticId);

        [OperationContract]
        Task TacticAddedOrUpdated(RequestParameter<Guid> tacticId);

        [OperationContract]
        Task TacticRemoved(RequestParameter<Guid> tacticId);
    }
}
