/*
 * Sends the whole Report object to a connection, tagged with the ReportEventId field that
 * InformReportPushResultRequest returns. The ReportingRuntime request of this name carries only a
 * ReportId instead.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData.Reporting;

namespace TELTATRA.BusinessCore.MessageData.Requests.NotifierRuntime
{
    [DataContract]
    public class PushReportRequest
    {
        [DataMember(Order = 1)]
        public string ReportEventId { get; set; }

        [DataMember(Order = 2)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 3)]
        public Report Report { get; set; }

        [DataMember(Order = 4)]
        public bool IsAdvanceReport { get; set; }

    }
}
