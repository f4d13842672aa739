/*
 * The batch form of SubscribeUpdatesRequest, pairing one Guid connection and its type with a list
 * of alarm ids. Nothing replaces a null list with an empty one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.DispatcherRuntime
{
    [DataContract]
    public class SubscribeMultipleUpdatesRequest
    {
        [DataMember(Order = 1)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 2)]
        public string ConnectionType { get; set; }

        [DataMember(Order = 3)]
        public List<UniqueAlarmId> AlarmIds { get; set; }
    }
}
