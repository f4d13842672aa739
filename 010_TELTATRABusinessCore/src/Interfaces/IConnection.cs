/*
 * Read-only connection record on IDtoBase with text fields, an acknowledgeable flag, Guids for a
 * schedule and a contact, and Guid collections for roles and labels.
 */
using Csla;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IConnection : IDtoBase
    {
        bool Acknowledgeable { get; }
        string Description { get; }
        string Name { get; }
        string Type { get; }
        string ConnectionString { get; }
        Guid Schedule { get; }
        Collection<Guid> Roles { get; }
        Collection<Guid> Labels { get; }
        Guid ContactId { get; }
    }
}
