/*
 * Holds a page number and rows per page for an item listing, with the same structure as
 * GeneralAlarmPageRequest and PageRequest.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.SourceService
{
    [DataContract]
    public class GeneralItemPageRequest
    {
        [DataMember(Order = 1)]
        public int PageNumber { get; set; }

        [DataMember(Order = 2)]
        public int PageRows { get; set; }
    }
}
