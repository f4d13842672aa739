/*
 * Delivers alarm events for a request id and connection type, with an IsFinalResult flag. The flag
 * reads false whenever a sender leaves it out, and Events may be null because nothing creates it.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportingRuntime
{
    [DataContract]
    public class DeliverAlarmRequestRequest
    {
        [DataMember(Order = 1)]
        public string RequestId { get; set; }

        [DataMember(Order = 2)]
        public string ConnectionType { get; set; }

        [DataMember(Order = 3)]
        public Collection<AlarmEvent> Events { get; set; }

        [DataMember(Order = 4)]
        public bool IsFinalResult { get; set; }
    }
}
