/*
 * Editable counterpart of a connection built on IWin911BusinessBase; most fields are settable, but
 * Type is read-only and Roles has only a getter, so its contents change in place rather than by
 * assignment.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IConnectionEdit : IWin911BusinessBase
    {
        Guid ContactId { get; set; }
        bool Acknowledgeable { get; set; }
        string Description { get; set; }
        string Name { get; set; }
        string ConnectionString { get; set; }
        Guid Schedule { get; set; }
        Collection<Guid> Roles { get; }
        string Type { get; }
    }
}
