/*
 * The form of ReportFetchUtilizerRequest for several items: a collection of item Guids and one
 * module type string, with no default collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportUtilizers
{
    [DataContract]
    public class HasReportUtilizersRequest
    {
        [DataMember(Order = 1)]
        public Collection<Guid> ItemIds { get; set; }

        [DataMember(Order = 2)]
        public string ModuleType { get; set; }
    }
}
