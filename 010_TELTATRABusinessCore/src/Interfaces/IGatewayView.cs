/*
 * Read-only gateway view that adds a name and comparison against other gateway views.
 */
using Csla;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IGatewayView : IWin911ReadOnlyBase, IComparable<IGatewayView>, IModuleType
    {
        string Name { get; }
    }
}
