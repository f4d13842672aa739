/*
 * Editable business object that also exposes the Guid of its single parent.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IWin911SingleParentBusinessObject:IWin911BusinessBase
    {
        Guid ParentId { get; }
    }
}
