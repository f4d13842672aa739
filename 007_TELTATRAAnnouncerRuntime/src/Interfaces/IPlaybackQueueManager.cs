/*
 * Contract for the playback queue, a concurrent dictionary of announcements keyed by string. It
 * adds or updates entries from a Broadcast, removes them by alarm lifetime id, by link name, or by
 * whole dispatcher, and applies standby-mode changes.
 */
namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces
{
    using System.Collections.Concurrent;
    using System;
    using TELTATRA.ControlCenter.WPF.AlarmSubscription;
    using System.Collections.Generic;
    using TELTATRA.BusinessCore.Interfaces;

    public interface IPlaybackQueueManager
    {
        ConcurrentDictionary<string, IAnnouncement> Queue { get; }
        ILogger Logger { get; set; }
        void ClearEntireQueue();
        void ClearDispatcherQueue(Guid DispatcherItemId);
        void AddOrUpdate(Broadcast broadcast);
        void RemoveEvent(string alarmLifetimeId);
        void RemoveEvents(string linkName, Guid DispatcherItemId);
        void DispatcherStandByModeUpdated(bool requestIsInStandby, List<Broadcast> requestBroadcasts);
    }
}
