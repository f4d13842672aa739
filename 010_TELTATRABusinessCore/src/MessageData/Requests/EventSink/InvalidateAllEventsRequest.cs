/*
 * Scopes the invalidation by source type, subsystem and minor system strings. Each of these is
 * null when the sender leaves it out.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.EventSink
{
    [DataContract]
    public class InvalidateAllEventsRequest
    {
        [DataMember(Order = 1)]
        public string SourceType { get; set; }

        [DataMember(Order = 2)]
        public string SubSystem { get; set; }

        [DataMember(Order = 3)]
        public string MinorSystem { get; set; }
    }
}
