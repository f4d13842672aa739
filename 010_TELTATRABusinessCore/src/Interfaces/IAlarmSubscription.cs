/*
 * Read-only view of an alarm subscription record that adds descriptive strings, a priority as text
 * and a collection of label Guids to the identity and version data from IDtoBase.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IAlarmSubscription : IDtoBase
    {
        string Name { get; }
        string AreaDescription { get; }
        string AlarmPointDescription { get; }
        string ConditionDescription { get; }
        string Priority { get; }
        System.Collections.ObjectModel.Collection<Guid> Labels { get; }
        string SourceType { get; }
    }
}
