/*
 * Declares the notifier's runtime contract. It performs notifications, expires or invalidates
 * alarms by UniqueAlarmId, pushes reports, and takes delivery of pulled reports, requested alarms
 * and empty alarm requests. It also marks an alarm request completed and processes system
 * messages. Every operation returns a bare Task, so no result data comes back to the caller.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData.Requests.NotifierRuntime;
using TELTATRA.ContractsCore.MessageData.Requests.NotifierRuntime;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface INotifierRuntime
    {
        [OperationContract]
        public Task PerformNotification(PerformNotificationRequest performNotificationRequest);

        [OperationContract]
        public Task ExpireAlarm(UniqueAlarmId alarmId);

        [OperationContract]
        public Task InvalidateAlarm(UniqueAlarmId alarmId);
        
        [OperationContract]
        public Task PushReport(PushReportRequest pushReportRequest);

        [OperationContract]
        public Task DeliverPulledReport(DeliverPulledReportRequest deliverPulledReportRequest);

        [OperationContract]
        public Task DeliverRequestedAlarms(DeliverRequestedAlarmsRequest deliverRequestedAlarmsRequest);

        [OperationContract]
        public Task DeliverEmptyAlarmRequest(DeliverEmptyAlarmRequestRequest deliverEmptyAlarmRequestRequest);

        /// <summary>
        /// The request id is a String wrapped in RequestParameter, unlike the Guid ids that the
        /// fetch contracts use.
        /// </summary>
        [OperationContract]
        public Task MarkAlarmRequestCompleted(RequestParameter<String> requestId);
        
        [OperationContract]
        public Task ProcessSystemMessage(SystemMessageRequest systemMessageRequest);

    }
}
