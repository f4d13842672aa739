/*
 * Names one item by Guid together with a module type string. HasReportUtilizersRequest takes
 * several item ids instead.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportUtilizers
{
    [DataContract]
    public class ReportFetchUtilizerRequest
    {
        [DataMember(Order = 1)]
        public Guid ItemId { get; set; }

        [DataMember(Order = 2)]
        public string ModuleType { get; set; }

    }
}
