/*
 * Reports the result of one notification by linking a NotificationResult to the event's string id.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.DispatcherRuntime
{
    [DataContract]
    public class InformNotificationResultRequest
    {
        [DataMember(Order = 1)]
        public string NotificationEventId { get; set; }

        [DataMember(Order = 2)]
        public NotificationResult Result { get; set; }
    }
}
