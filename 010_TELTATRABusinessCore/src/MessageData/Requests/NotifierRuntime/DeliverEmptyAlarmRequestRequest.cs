/*
 * Answers a request id with only a description and no events. The ReportingRuntime version also
 * names the connection type.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.NotifierRuntime
{
    [DataContract]
    public class DeliverEmptyAlarmRequestRequest
    {
        [DataMember(Order = 1)]
        public string RequestId { get; set; }

        [DataMember(Order = 2)]
        public string Description { get; set; }
    }
}
