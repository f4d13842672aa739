namespace TELTATRA.Announcer.Runtime.Interfaces
{
    using System.Collections.Concurrent;
    using System;
    using TELTATRA.Announcer.Runtime.Models;
    using System.Collections.Generic;
    using TELTATRA.Core.WPF.Contracts;
    using ILogger = TELTATRA.Core.WPF.Contracts.ILogger;

    public interface IPlaybackQueueManager
    {
        ConcurrentDictionary<string, IAnnouncement> Queue { get; }
        ILogger Logger { get; set; }
        void ClearEntireQueue();
        void ClearDispatcherQueue(Guid DispatcherItemId);
        void AddOrUpdate(AnnouncerBroadcast broadcast);
        void RemoveEvent(string alarmLifetimeId);
        void RemoveEvents(string linkName, Guid DispatcherItemId);
        void MarkEventAsExpired(string alarmLifetimeId);
        void DispatcherStandByModeUpdated(bool requestIsInStandby, List<AnnouncerBroadcast> requestBroadcasts);
    }
}
