/*
 * Hands one NotificationEvent to the connection given by a Guid. Unlike the subscribe requests, no
 * connection type travels with it.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.NotifierRuntime
{
    [DataContract]
    public class PerformNotificationRequest
    {
        [DataMember(Order = 1)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 2)]
        public NotificationEvent EventData { get; set; }
    }
}
