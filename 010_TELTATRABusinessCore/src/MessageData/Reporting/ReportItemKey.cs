/*
 * Identifies one report entry by the same Index and Type fields that Item carries, plus a Guid.
 * RequestReportItemsRequest sends a collection of these keys.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Reporting
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    public class ReportItemKey
    {
        [DataMember(Order = 1)]
        public int Index { get; set; }

        [DataMember(Order = 2)]
        public string Type { get; set; }

        [DataMember(Order = 3)]
        public Guid Id { get; set; }
    }
}
