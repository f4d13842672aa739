/*
 * Read-only connection record on IDtoBase, carrying name, description, type, connection string, an
 * acknowledgeable flag, a schedule id, role and label id collections and a contact id.
 */
using System;
using System.Collections.ObjectModel;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IConnection : IDtoBase
    {
        Boolean Acknowledgeable { get; }
        String Description { get; }
        String Name { get; }
        String Type { get; }
        String ConnectionString { get; }
        Guid Schedule { get; }
        Collection<Guid> Roles { get; }
        Collection<Guid> Labels { get; }
        Guid ContactId { get; }
    }
}
