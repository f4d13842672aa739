/*
 * Read-only view of a callout extending IDtoBase, exposing the same members as CalloutDto but
 * without setters.
 */
using System;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.Dispatcher.Contracts.NotificationSettings
{
    public interface ICalloutDto : IDtoBase
    {
        Guid ParentId { get; }
        string ConnectionType { get; }
        Guid ConnectionId { get; }
        int Order { get; }
        int Retries { get; }
        TimeSpan DelayBetween { get; }
        TimeSpan DelayAfter { get; }

    }
}
