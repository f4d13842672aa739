/*
 * The number-based twin of PullReportItemsByNameRequest, with the same request id, connection type
 * and ReportItems collection of ints. That collection starts null because no constructor creates
 * it.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.ReportingRuntime
{
    [DataContract]
    public class PullReportItemsByNumberRequest
    {
        [DataMember(Order = 1)]
        public int ReportNumber { get; set; }

        [DataMember(Order = 2)]
        public string RequestId { get; set; }

        [DataMember(Order = 3)]
        public string ConnectionType { get; set; }

        [DataMember(Order = 4)]
        public Collection<int> ReportItems { get; set; }
    }
}
