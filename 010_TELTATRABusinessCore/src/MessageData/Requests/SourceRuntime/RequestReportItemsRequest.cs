/*
 * Asks for specific report entries under a request id, each one given as a ReportItemKey with an
 * index, a type and a Guid.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData.Reporting;

namespace TELTATRA.BusinessCore.MessageData.Requests.SourceRuntime
{
    [DataContract]
    public class RequestReportItemsRequest
    {
        [DataMember(Order = 1)]
        public string RequestId { get; set; }

        [DataMember(Order = 2)]
        public Collection<ReportItemKey> Items { get; set; }
    }
}
