/*
 * Refers to a report by Guid and to a connection by Guid and type, tagged with an event id. The
 * NotifierRuntime message of this name carries the Report object itself instead.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData.Reporting;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportingRuntime
{
    [DataContract]
    public class PushReportRequest
    {
        [DataMember(Order = 1)]
        public string ReportEventId { get; set; }

        [DataMember(Order = 2)]
        public Guid ReportId { get; set; }

        [DataMember(Order = 3)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 4)]
        public string ConnectionType { get; set; }
    }
}
