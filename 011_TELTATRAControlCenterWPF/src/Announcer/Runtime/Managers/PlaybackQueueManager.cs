/*
 * Keeps one process-wide dictionary of pending spoken announcements, keyed by alarm lifetime id,
 * and drains it on a single background loop. Each incoming broadcast is matched to a subscription
 * condition and checked for duplicates. It is then wrapped by the factory and inserted, and the
 * loop is started if it is idle. Each pass of the loop picks the highest-priority unplayed entry,
 * plays or skips it, and drops it once it has expired. Every removal path detaches the repeat
 * handler and disposes the announcement, whether it removes one id, one link and dispatcher, one
 * dispatcher or the whole queue. Two locks are shared: one guards the dictionary reference and the
 * play task, and the other keeps the duplicate check and the insert together.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Helpers;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers
{
    public class PlaybackQueueManager : IPlaybackQueueManager
    {
        /// <summary>
        /// Guards the reference held in _queue, which ClearEntireQueue swaps, and the
        /// check-and-start of _playTask.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Held across the duplicate check and the insert, so two identical broadcasts arriving
        /// together cannot both be queued.
        /// </summary>
        private readonly object _uniqueLock = new object();
        /// <summary>
        /// The running drain loop; a new loop is started only after this one has completed.
        /// </summary>
        private Task _playTask;
        private static readonly PlaybackQueueManager Instance = new PlaybackQueueManager();
        private ConcurrentDictionary<string, IAnnouncement> _queue = new ConcurrentDictionary<string, IAnnouncement>();
        /// <summary>
        /// The standby mode each Dispatcher's last alarm carried; a Dispatcher not yet heard from
        /// counts as active.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, bool> _standbyModes = new ConcurrentDictionary<Guid, bool>();
        public ConcurrentDictionary<string, IAnnouncement> Queue { 
            get {
                // Only the read of the reference is locked; callers then use the
                // ConcurrentDictionary without the lock and may still hold the old instance after
                // a clear.
                lock (_lock)
                {
                    return _queue;
                }
            }
        }

        public ConfigurationManager ConfigurationManager => ConfigurationManager.Singleton;

        public ILogger Logger { get; set; } = new RuntimeLogger();

        /// <summary>
        /// Builds the queued item from a matched condition and its broadcast; the property is
        /// assignable so that another IAnnouncement implementation can be supplied.
        /// </summary>
        public Func<DataRepository.Models.AnnouncementCondition, Broadcast, IAnnouncement> AnnouncementFactory { get; set; } = (condition, broadcast) => new Announcement(condition, broadcast);

        /// <summary>
        /// Private, so the static Instance is the only manager and all callers share its queue and
        /// play loop.
        /// </summary>
        private PlaybackQueueManager() { }

        public static PlaybackQueueManager Singleton => Instance;

        public void ClearEntireQueue()
        {

            Logger.Log(LogType.Business, "Clearing Playback Queue");

            if (!Queue.Any()) return;
            ConcurrentDictionary<string, IAnnouncement> clearList;
            // The dictionary is replaced rather than emptied, so readers still holding the old
            // reference never see a half-cleared queue, and disposal runs outside the lock.
            lock (_lock)
            {

                clearList = _queue;
                _queue = new ConcurrentDictionary<string, IAnnouncement>();
            }

            foreach (var pair in clearList.Values)
            {
                DisposeAnnouncement(pair);
            }
            clearList.Clear();
            
        }

        public void ClearDispatcherQueue(Guid dispatcherItemId)
        {
            Logger.Log(LogType.Business, $"Clearing Playback Queue for {dispatcherItemId}");
            if (!Queue.Any()) return;
            var removalList = new ConcurrentDictionary<string, IAnnouncement>();

            lock (_lock)
            {
                // ToList takes a snapshot of the matches before anything is removed, and disposal
                // waits until the lock is released.
                foreach (var announcement in _queue.Values.Where(a=>a.Broadcast.DispatcherId == dispatcherItemId).ToList())
                {
                    if (_queue.TryRemove(announcement.Broadcast.AlarmEvent.AlarmLifetimeId, out var itemToRemove))
                    {
                        removalList.TryAdd(itemToRemove.Broadcast.AlarmEvent.AlarmLifetimeId, itemToRemove);
                    }
                        
                }
            }
            foreach (var pair in removalList.Values)
            {
                DisposeAnnouncement(pair);
            }
            removalList.Clear();
        }


        public void AddOrUpdate(Broadcast broadcast)
        {
            // The loop is started only when something was actually queued; an unmatched or
            // duplicate broadcast does nothing.
            if (AddOrUpdateBroadcast(broadcast))
                StartPlayTask();
        }

        /// <summary>
        /// Hands one alarm from the broker to the queue. A system whose announcer is off, or that
        /// is not configured, announces nothing. A change of the Dispatcher's standby mode goes
        /// through DispatcherStandByModeUpdated; in standby an alarm is queued only when the system
        /// announces in standby.
        /// </summary>
        public void ProcessNotification(bool isInStandByMode, Broadcast broadcast)
        {
            var dispatcher = ConfigurationManager.Configurations.FirstOrDefault(c => c.DispatcherItem?.Id == broadcast.DispatcherId)?.DispatcherItem;
            if (dispatcher == null || !dispatcher.AnnouncerEnabled)
            {
                Logger.Log(LogType.Business, 0, $"Ignoring alarm {broadcast.AlarmEvent.AlarmLifetimeId}: the announcer is off for Dispatcher ID '{broadcast.DispatcherId}'");
                return;
            }

            var wasInStandby = _standbyModes.TryGetValue(broadcast.DispatcherId, out var mode) && mode;
            _standbyModes[broadcast.DispatcherId] = isInStandByMode;
            if (wasInStandby != isInStandByMode)
                DispatcherStandByModeUpdated(isInStandByMode, new List<Broadcast> { broadcast });

            if (!isInStandByMode || dispatcher.IsAnnouncedInStandby)
                AddOrUpdate(broadcast);
        }

        public void RemoveEvent(string alarmLifetimeId)
        {
            if (string.IsNullOrEmpty(alarmLifetimeId))
            {
                Logger.Log(LogType.Business, 0, "AlarmLifetimeId is empty. Ignoring the request.");
                return;
            }
            RemoveAndDisposeAnnouncement(alarmLifetimeId);
        }

        public void RemoveEvents(string linkName, Guid DispatcherItemId)
        {
            if (string.IsNullOrEmpty(linkName))
            {
                Logger.Log(LogType.Business, 0, "Null or empty link name. Ignoring the event");
                return;
            }

            // The source name match ignores case, and the keys are copied to a list first so
            // removal does not run against a live enumeration.
            var lifetimeIdsOfMatchingAlarms = Queue
                .Where(kvp => kvp.Value.Broadcast.AlarmEvent.Alarm.SourceName.Equals(linkName, StringComparison.InvariantCultureIgnoreCase) && kvp.Value.Broadcast.DispatcherId == DispatcherItemId)
                .Select(kvp => kvp.Key)
                .ToList();

            foreach (var lifetimeId in lifetimeIdsOfMatchingAlarms)
            {
                RemoveAndDisposeAnnouncement(lifetimeId);
            }
        }

        private void HandleAnnouncementRepeat(object sender, EventArgs e)
        {
            // Starts the drain loop only when none is running; a loop that is already running sees
            // the item on its next GetNext pass.
            StartPlayTask();
        }

        public void DispatcherStandByModeUpdated(bool requestIsInStandby, List<Broadcast> requestBroadcasts)
        {
            // At the time of receiving the standby request, ConfigurationManager is already contains an AlarmDispatcher
            // that is holding the state of the requested standby mode change (false == Idle, true == InStandBy).
            // This allow the playback behavior logic to play an alarm event even when it arrives to the workstation while
            // the whole Workstation is in standby mode. If the alarm's DispatcherID is not in standby mode,
            // then that alarm will play (e.g. two dispatchers, one in standby and the other one in active).
            //
            // A workstation (pool) can contain multiple dispatchers.
            //
            // NOTE: For now, a non-empty requestBroadcasts always contain only a single element irrespective where the request
            // arrives at the Workstation
            if (requestBroadcasts != null && requestBroadcasts.Any())
                {

                    // When the broadcasts are already announced in standby, nothing is cleared and
                    // nothing is queued.
                    if (ConfigurationManager.IsAnnouncedInStandby(requestBroadcasts))
                        return;

                    if (requestIsInStandby)

                        // Use Case: A Dispatcher gone to standby we need to clear only that dispatchers
                        // announcements from the playback queue.
                        ClearDispatcherQueue(requestBroadcasts.FirstOrDefault().DispatcherId);
                    else
                    {
                        // Use Case: request from dispatcher for re-activation all announcements broadcasts are added to
                        // the playblack queue.
                        foreach (var broadcast in requestBroadcasts)
                        {
                            // The return value is ignored here; StartPlayTask runs once after the
                            // whole batch, even if nothing was queued.
                            AddOrUpdateBroadcast(broadcast);
                        }
                        StartPlayTask();
                    }
                }

            else
                // Use Case: Zero broadcasts notification but at the time of receiving the standby request,
                // ConfigurationManager already contains an AlarmDispatcher that has the state of the requested
                // standby mode change (false == Idle, true == InStandBy).
                if (requestIsInStandby && !ConfigurationManager.AreAllDispatchersAnnouncedInStandby())
                    ClearEntireQueue();
        }

        /// <summary>
        /// Returns true only when the broadcast matched a condition and was either inserted or
        /// replaced an older, differing entry for the same lifetime id.
        /// </summary>
        private bool AddOrUpdateBroadcast(Broadcast broadcast)
        {
            // Create announcement
            var condition = ConfigurationManager.GetConditionMatch(broadcast);

            // check if there is a match before proceding
            if (condition == null)
            {
                Logger.Log(LogType.Business, 0,
                    $"Ignoring alarm {broadcast.AlarmEvent.AlarmLifetimeId} due to no subscription found for Strategy '{broadcast.StrategyId}' with Dispatcher ID '{broadcast.DispatcherId}'");
                return false;
            }

            IAnnouncement announcement;
            lock (_uniqueLock)
            {
                // Make sure the alarm event is unique
                if (!IsAlarmEventUnique(broadcast)) return false;

                Logger.Log(LogType.Business, "Adding or updating announcement for Name: " + broadcast.AlarmEvent.Alarm.Name + ", AlarmLifetimeId: " + broadcast.AlarmEvent.AlarmLifetimeId);

                announcement = AnnouncementFactory(condition, broadcast);
                // An existing entry with the same lifetime id is disposed and replaced, so each
                // lifetime id holds at most one announcement.
                announcement = Queue.AddOrUpdate(broadcast.AlarmEvent.AlarmLifetimeId, announcement, (key, old) =>
                {
                    DisposeAnnouncement(old);
                    return announcement;
                });
            }
            
            // Attach a new handler to the generated announcement
            announcement.Repeat += HandleAnnouncementRepeat;

            return true;
        }

        private bool IsAlarmEventUnique(Broadcast broadcast)
        {
            // An event is unique when no entry exists for its lifetime id, or when the stored
            // event differs in any field IsEqual compares. For example, the same event broadcast
            // again with only its acknowledged flag changed counts as new.
            return !Queue.TryGetValue(broadcast.AlarmEvent.AlarmLifetimeId, out var existingAnnouncement) ||
                   !broadcast.AlarmEvent.IsEqual(existingAnnouncement.Broadcast.AlarmEvent);
        }

        private void StartPlayTask()
        {
            lock (_lock)
            {
                // At most one drain loop runs; a call made while it is running returns at once and
                // relies on the loop's next GetNext to pick up new items.
                if (_playTask != null && !_playTask.IsCompleted)
                {
                    return;
                }

                _playTask = Task.Run(PlayNext);
            }
        }

        private async Task PlayNext()
        {
            while (true)
            {
                var announcement = GetNext();
                // The loop ends once no unplayed announcement remains; a later add or Repeat
                // starts a fresh loop.
                if (announcement == null)
                {
                    lock (_lock)
                    {
                        announcement = GetNext();
                        if (announcement == null)
                        {
                            _playTask = null;
                            break;
                        }
                    }
                }

                if (ConfigurationManager.IsPlayable(announcement.Broadcast))
                {
                    await announcement.Play();
                }
                else
                {
                    // Marked as played without sound, so GetNext stops returning it and the loop
                    // cannot spin on it.
                    announcement.IsPlayed = true;
                }

                // Played entries that have not expired stay queued, but GetNext skips them until
                // they are replaced or removed.
                if (announcement.IsExpired)
                {
                    RemoveAndDisposeAnnouncement(announcement.Broadcast.AlarmEvent.AlarmLifetimeId);
                }
            }
        }

        private void RemoveAndDisposeAnnouncement(string alarmLifetimeId)
        {
            // Remove the announcement from queue
            if (Queue.TryGetValue(alarmLifetimeId, out var queuedAnnouncement))
            {
                // An entry that is expired but not yet played is kept, so this request leaves it
                // queued for the drain loop.
                if (queuedAnnouncement.IsExpired && !queuedAnnouncement.IsPlayed)
                    return;
            }

            // Also covers an unknown id: queuedAnnouncement stays null, TryRemove fails, and the
            // method logs and returns before disposal.
            if (!Queue.TryRemove(alarmLifetimeId, out var removedAnnouncement))
            {
                Logger.Log(LogType.Business, 0, "Could not remove Announcement object with alarmLifetimeId:" + alarmLifetimeId + " from the Queue.");
                return;
            }

            DisposeAnnouncement(removedAnnouncement);
        }

        private void DisposeAnnouncement(IAnnouncement announcement)
        {
            Logger.Log(LogType.Business, "Removing announcement from queue with Name: " + announcement.Broadcast.AlarmEvent.Alarm.Name + ", AlarmLifetimeId: " + announcement.Broadcast.AlarmEvent.AlarmLifetimeId);

            // Clean up
            announcement.Repeat -= HandleAnnouncementRepeat;
            announcement.Dispose();
        }

        private IAnnouncement GetNext()
        {
            var playableAnnouncements = Queue
                .Where(item => !item.Value.IsPlayed) // Only retrieve items that still can get played
                .Select(item => item.Value) // Select the announcement from kvp
                .ToList();

            if (!playableAnnouncements.Any()) return null;

            // Entries with IsNew false sort ahead of those with IsNew true, then higher Severity
            // comes first, then higher SubscriptionStrategyId, then the earliest EventTime. For
            // example, of two non-new entries with Severity 700 and 500, the 700 one plays first;
            // at equal severity, strategy 3 plays before strategy 1.
            playableAnnouncements = playableAnnouncements
                .OrderBy(item => item.IsNew)
                .ThenByDescending(item => item.Broadcast.AlarmEvent.Condition.Severity)
                .ThenByDescending(item => item.SubscriptionStrategyId)
                .ThenBy(item => item.Broadcast.AlarmEvent.Vtq.EventTime)
                .ToList();

            Logger.Log(LogType.Business, $"{playableAnnouncements.Count} playable announcement(s). Priority order:" +
                                         $"\n{string.Join("\n", playableAnnouncements.Select(p => $"{p.Broadcast.AlarmEvent.Alarm.Name} - {p.Broadcast.AlarmEvent.AlarmLifetimeId} - Is New? {p.IsNew} - Severity: {p.Broadcast.AlarmEvent.Condition.Severity} - Subscription: {p.SubscriptionStrategyId} - Event Time: {p.Broadcast.AlarmEvent.Vtq.EventTime}"))}");

            return playableAnnouncements.First();
        }
    }
}
