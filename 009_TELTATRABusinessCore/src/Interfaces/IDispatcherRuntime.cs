/*
 * WCF contract through which a dispatcher is told how notifications and report pushes progress,
 * and through which connections subscribe to alarm updates or renotifications. Every operation
 * returns void.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IDispatcherRuntime
    {
        /// <summary>
        /// Both notification operations identify the event by the same string notificationEventId.
        /// </summary>
        [OperationContract]
        void InformNotificationResult(string notificationEventId, NotificationResult result);
        [OperationContract]
        void InformNotificationRequested(string notificationEventId);
        [OperationContract]
        void SubscribeUpdates(Guid connectionId, string connectionType, UniqueAlarmId alarmId);
        /// <summary>
        /// The Multiple variants take a list of UniqueAlarmId for one connection instead of a
        /// single alarm per call.
        /// </summary>
        [OperationContract]
        void SubscribeMultipleUpdates(Guid connectionId, string connectionType, List<UniqueAlarmId> alarmIds);
        [OperationContract]
        void SubscribeRenotifications(Guid connectionId, string connectionType, UniqueAlarmId alarmId);
        [OperationContract]
        void SubscribeMultipleRenotifications(Guid connectionId, string connectionType, List<UniqueAlarmId> alarmIds);
        /// <summary>
        /// Report pushes mirror the notification pair, and their results are also passed as
        /// NotificationResult.
        /// </summary>
        [OperationContract]
        void InformReportPushRequested(string reportEventId);
        [OperationContract]
        void InformReportPushResult(string reportEventId, NotificationResult result);
    }
}
