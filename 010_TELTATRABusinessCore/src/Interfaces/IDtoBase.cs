/*
 * Base for data records: a Guid identity, creation and modification times, and an integer version.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IDtoBase
    {
        Guid Id { get; }
        DateTime CreatedDate { get; }
        DateTime LastModifiedDate { get; }
        int Version { get; }
    }
}
