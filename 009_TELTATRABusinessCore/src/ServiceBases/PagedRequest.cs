/*
 * Carries one page of a transfer that is split into pages, with RequestId tying the pages
 * together; the data-member orders fix each field's serialized position.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.ServiceBases;

[DataContract]
public class PagedRequest
{
    [DataMember(Order = 1)]
    public Guid RequestId { get; set; }

    [DataMember(Order = 2)]
    public int TotalPages { get; set; }

    [DataMember(Order = 3)]
    public int Page { get; set; }

    [DataMember(Order = 4)]
    public byte[]? PageData { get; set; }
}
