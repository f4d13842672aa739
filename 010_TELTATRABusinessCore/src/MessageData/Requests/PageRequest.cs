/*
 * Holds a page number and the rows per page. Nothing here checks the range, so zero or negative
 * values pass through as sent.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests
{
    [DataContract]
    public class PageRequest
    {
        [DataMember(Order = 1)]
        public int PageNumber { set; get; }

        [DataMember(Order = 2)]
        public int PageRows { get; set; }
    }
}
