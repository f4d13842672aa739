/*
 * Holds a page number and page size for an alarm listing, the same pair as PageRequest under a
 * different contract name.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.SourceService
{
    [DataContract]
    public class GeneralAlarmPageRequest
    {
        [DataMember(Order = 1)]
        public int PageNumber { get; set; }

        [DataMember(Order = 2)]
        public int PageRows { get; set; }
    }
}
