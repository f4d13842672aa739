/*
 * Internal item shape over IDtoBase; only Name is settable, and because the interface is internal
 * it is visible only inside this assembly.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    internal interface IGeneralItem : IDtoBase
    {
        string Name { get; set; }
        string AreaDescription { get; }
        string AlarmPointDescription { get; }
        Collection<Guid> Labels { get; }
        string SourceType { get; }
    }
}
