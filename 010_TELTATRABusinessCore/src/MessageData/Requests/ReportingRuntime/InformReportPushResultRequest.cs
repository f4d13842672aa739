/*
 * Reports a push result by report event id using GenericResult, where the DispatcherRuntime
 * variant uses NotificationResult.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportingRuntime
{
    [DataContract]
    public class InformReportPushResultRequest
    {
        [DataMember(Order = 1)]
        public string ReportEventId { get; set; }

        [DataMember(Order = 2)]
        public GenericResult Result { get; set; }
    }
}
