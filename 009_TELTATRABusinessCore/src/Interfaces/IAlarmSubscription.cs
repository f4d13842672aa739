/*
 * Read-only alarm subscription on top of the IDtoBase identity fields, with descriptions, priority
 * as text, source type and label ids.
 */
using System;
using System.Collections.ObjectModel;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IAlarmSubscription : IDtoBase
    {
        String Name { get; }
        String AreaDescription { get; }
        String AlarmPointDescription { get; }
        String ConditionDescription { get; }
        String Priority { get; }
        Collection<Guid> Labels { get; }
        String SourceType { get; }
    }
}
