/*
 * Delivers AlarmItem entries for a request id. The collection is typed to that subclass, so
 * DataItem or plain Item entries cannot be placed in it.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData.Reporting;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportingRuntime
{
    [DataContract]
    public class DeliverReportAlarmItemsRequest
    {
        [DataMember(Order = 1)]
        public string RequestId { get; set; }

        [DataMember(Order = 2)]
        public Collection<AlarmItem> Items { get; set; }
    }
}
