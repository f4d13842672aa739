/*
 * Names one connection by Guid and type and one alarm by UniqueAlarmId. Its shape matches
 * SubscribeUpdatesRequest, so only the message type tells the two apart.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.DispatcherRuntime
{
    [DataContract]
    public class SubscribeRenotificationsRequest
    {
        [DataMember(Order = 1)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 2)]
        public string ConnectionType { get; set; }

        [DataMember(Order = 3)]
        public UniqueAlarmId AlarmId { get; set; }
    }
}
