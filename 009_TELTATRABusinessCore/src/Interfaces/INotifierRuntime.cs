/*
 * WCF contract of a notifier. It performs notifications for a connection, drops alarms by expiry
 * or invalidation, delivers pushed and pulled reports, and answers alarm requests keyed by a
 * string request id.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface INotifierRuntime
    {
        [OperationContract]
        void PerformNotification(Guid connectionId, NotificationEvent eventData);
        [OperationContract]
        void ExpireAlarm(UniqueAlarmId alarmId);
        [OperationContract]
        void InvalidateAlarm(UniqueAlarmId alarmId);
        /// <summary>
        /// Pushed reports go to a connection under a report event id, whereas pulled reports are
        /// matched only by requestId.
        /// </summary>
        [OperationContract]
        void PushReport(string reportEventId, Guid connectionId, MessageData.Reporting.Report report);
        [OperationContract]
        void DeliverPulledReport(string requestId, MessageData.Reporting.Report report);
        /// <summary>
        /// Requested alarms, an empty answer with a description, and a completion mark all refer
        /// back to the same string requestId.
        /// </summary>
        [OperationContract]
        void DeliverRequestedAlarms(string requestId, Collection<AlarmEvent> events);
        [OperationContract]
        void DeliverEmptyAlarmRequest(string requestId, string description);
        [OperationContract]
        void MarkAlarmRequestCompleted(string requestId);
    }
}
