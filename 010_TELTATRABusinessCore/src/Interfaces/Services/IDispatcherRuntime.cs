/*
 * Declares the dispatcher's runtime contract. It covers notification and report-push events, each
 * reported either as a requested event id or as a result request, plus update and renotification
 * subscriptions in single and multiple forms. Every operation returns a bare Task, so callers
 * learn only of completion or a fault.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData.Requests.DispatcherRuntime;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IDispatcherRuntime
    {
        [OperationContract]
        public Task InformNotificationResult(InformNotificationResultRequest request);

        /// <summary>
        /// The event id is a string wrapped in RequestParameter&lt;string&gt;, so every operation
        /// here still takes exactly one argument.
        /// </summary>
        [OperationContract]
        public Task InformNotificationRequested(RequestParameter<string> notificationEventId);

        [OperationContract]
        public Task SubscribeUpdates(SubscribeUpdatesRequest request);

        [OperationContract]
        public Task SubscribeMultipleUpdates(SubscribeMultipleUpdatesRequest request);

        [OperationContract]
        public Task SubscribeRenotifications(SubscribeRenotificationsRequest request);

        [OperationContract]
        public Task SubscribeMultipleRenotifications(SubscribeMultipleRenotificationsRequest request);

        [OperationContract]
        public Task InformReportPushRequested(RequestParameter<string> reportEventId);

        [OperationContract]
        public Task InformReportPushResult(InformReportPushResultRequest request);

    }
}
