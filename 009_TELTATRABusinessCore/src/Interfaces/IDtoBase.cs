/*
 * Common identity for DTOs: a Guid id, creation and last-modified times, and an integer version.
 */
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IDtoBase
    {
        Guid Id { get; }
        DateTime CreatedDate { get; }
        DateTime LastModifiedDate { get; }
        int Version { get; }
    }
}
