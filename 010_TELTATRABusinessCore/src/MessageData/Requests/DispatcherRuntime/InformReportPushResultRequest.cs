/*
 * Reports the result of a report push by event id using NotificationResult, where the
 * ReportingRuntime message of this name uses GenericResult.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.DispatcherRuntime
{
    [DataContract]
    public class InformReportPushResultRequest
    {
        [DataMember(Order = 1)]
        public string ReportEventId { get; set; }

        [DataMember(Order = 2)]
        public NotificationResult Result { get; set; }
    }
}
