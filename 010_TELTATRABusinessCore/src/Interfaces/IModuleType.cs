/*
 * Exposes a read-only Type string for a module kind.
 */
using Csla;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IModuleType
    {
        string Type { get; }
    }
}
