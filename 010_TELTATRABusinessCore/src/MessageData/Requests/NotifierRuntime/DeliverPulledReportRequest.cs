/*
 * Delivers a whole Report for a request id, together with the IsAdvanceReport flag, which reads
 * false when a sender does not supply it.
 */
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData.Reporting;

namespace TELTATRA.BusinessCore.MessageData.Requests.NotifierRuntime
{
    [DataContract]
    public class DeliverPulledReportRequest
    {
        [DataMember(Order = 1)]
        public string RequestId { get; set; }

        [DataMember(Order = 2)]
        public Report Report { get; set; }

        [DataMember(Order = 3)]
        public bool IsAdvanceReport { get; set; }

    }
}
