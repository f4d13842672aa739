/*
 * Adds a collection of label Guids to the state and severity alarm query.
 * RequestAlarmsWithLabelRequest carries the same filter as label name strings. The collection is
 * not created by default, so it can arrive null.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportingRuntime
{
    [DataContract]
    public class RequestAlarmsWithLabelIdsRequest
    {
        [DataMember(Order = 1)]
        public string RequestId { get; set; }

        [DataMember(Order = 2)]
        public string ConnectionType { get; set; }

        [DataMember(Order = 3)]
        public string State { get; set; }

        [DataMember(Order = 4)]
        public int Severity { get; set; }

        [DataMember(Order = 5)]
        public Collection<Guid> LabelIds { get; set; }
    }
}
