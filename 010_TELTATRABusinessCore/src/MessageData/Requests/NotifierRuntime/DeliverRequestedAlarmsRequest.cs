/*
 * Returns the alarm events gathered for a request id. Events has no initial value, so an empty
 * result can arrive either null or empty.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.NotifierRuntime
{
    [DataContract]
    public class DeliverRequestedAlarmsRequest
    {
        [DataMember(Order = 1)]
        public string RequestId { get; set; }

        [DataMember(Order = 2)]
        public Collection<AlarmEvent> Events { get; set; }
    }
}
