/*
 * Read-only gateway entry with a name; it is comparable to other gateway views and carries a
 * module type.
 */
using System;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IGatewayView : IWin911ReadOnlyBase, IComparable<IGatewayView>, IModuleType
    {
        string Name { get; }
    }
}
