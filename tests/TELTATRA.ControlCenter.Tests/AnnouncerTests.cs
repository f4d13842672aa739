/*
 * Tests the control center's alarm announcer. It covers the per-system Configuration that decides
 * which alarm states are played, and the PlaybackQueueManager singleton that holds pending
 * announcements keyed by alarm lifetime id. It also covers AlarmFormatManager's text with stored
 * formats and say-as replacements, AlarmBroker's background events, and PairedSystemHelper's
 * active or standby answers. Queue tests save configuration through the repositories into a
 * TempDatabase, wait for change events and reload ConfigurationManager before using the queue,
 * whose AnnouncementFactory is replaced so nothing is played aloud.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.Announcer.Runtime.DataRepository.Models;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ContractsCore.DistributedObserver;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Interfaces;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Helpers;
using TELTATRA.Dispatcher.Contracts.LivingAlarmEventObserver;
using Xunit;
using Configuration = TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers.Configuration;
using Subscription = TELTATRA.ControlCenter.WPF.DataRepository.Models.Subscription;

namespace TELTATRA.ControlCenter.Tests
{
    public class AnnouncerTests
    {
        /// <summary>
        /// Builds a broadcast for one alarm whose lifetime id is also its name, with condition HI,
        /// severity 500 and a fixed event time. The active and acked flags pick the alarm's state.
        /// </summary>
        internal static Broadcast Alarm(Guid dispatcherId, string lifetimeId, bool active = true, bool acked = false, Guid strategyId = default) => new Broadcast
        {
            DispatcherId = dispatcherId,
            StrategyId = strategyId,
            AlarmEvent = new AlarmEvent
            {
                AlarmLifetimeId = lifetimeId,
                Alarm = new AlarmEntityInfo { Name = lifetimeId, SourceName = "link" },
                Condition = new ConditionInfo { Name = "HI", Severity = 500 },
                State = new StateFlags { IsActive = active, IsAcked = acked },
                Vtq = new VTQ { EventTime = new DateTime(2024, 1, 1) }
            }
        };

        /// <summary>
        /// Records Play and Dispose without audio, so tests can see whether a replaced announcement
        /// was disposed.
        /// </summary>
        private class QueuedAnnouncement : IAnnouncement
        {
            public QueuedAnnouncement(Broadcast broadcast) => Broadcast = broadcast;
            public event EventHandler Repeat;
            public Broadcast Broadcast { get; }
            public bool IsNew => !IsPlayed;
            public bool IsPlayed { get; set; }
            public bool IsExpired { get; set; }
            public bool IsDisposed { get; private set; }
            public IAudioManager AudioManager { get; set; }
            public IAlarmFormatter AlarmFormatter { get; set; }
            public ILogger Logger { get; set; }
            public Guid SubscriptionStrategyId => Guid.Empty;
            public Task Play() { IsPlayed = true; return Task.CompletedTask; }
            public void Dispose() => IsDisposed = true;
        }

        [Fact]
        public void ConfigurationAnnouncesTheEnabledStatesAndPicksTheStrategyCondition()
        {
            // Only the active-unacked and inactive-acked states are enabled, so just those two of
            // the four state combinations are playable.
            var item = new ConfigurationItemEdit { IsAnnouncedInActiveUnack = true, IsAnnouncedInInactiveAcked = true };
            var strategyId = Guid.NewGuid();
            var all = new AnnouncementCondition { DispatcherId = item.Id };
            var strategy = new AnnouncementCondition { DispatcherId = item.Id, StrategyId = strategyId };
            // Strategies is expected to list only strategyId. The condition with the default
            // strategy id and the one with no dispatcher id add nothing to it.
            var configuration = new Configuration(new List<AnnouncementCondition> { all, strategy, new AnnouncementCondition() }, item);

            Assert.True(configuration.IsPlayable(Alarm(item.Id, "a", active: true, acked: false)));
            Assert.True(configuration.IsPlayable(Alarm(item.Id, "a", active: false, acked: true)));
            Assert.False(configuration.IsPlayable(Alarm(item.Id, "a", active: true, acked: true)));
            Assert.False(configuration.IsPlayable(Alarm(item.Id, "a", active: false, acked: false)));
            // A known strategy id returns its own condition; an unknown one falls back to the
            // condition with the empty strategy id.
            Assert.Same(strategy, configuration.GetConditionMatch(strategyId));
            Assert.Same(all, configuration.GetConditionMatch(Guid.NewGuid()));
            Assert.Equal(new[] { strategyId }, configuration.Strategies);
        }

        [Fact]
        public void PlaybackQueueAddsUpdatesRemovesAndClearsPerDispatcherAndOnStandby()
        {
            using var db = new TempDatabase();
            var d1 = new ConfigurationItemEdit { Name = "one", IsAnnouncedInActiveUnack = true };
            var d2 = new ConfigurationItemEdit { Name = "two", IsAnnouncedInActiveUnack = true };
            new ConfigurationRepository().Save(new ConfigurationEdit { ConfigurationItems = { d1, d2 } });
            var subscription = new Subscription();
            subscription.AnnouncementConditions.Add(new AnnouncementCondition { DispatcherId = d1.Id });
            subscription.AnnouncementConditions.Add(new AnnouncementCondition { DispatcherId = d2.Id });
            new SubscriptionRepository().Save(subscription);
            // Waits for the change events from the saves before LoadConfigurations, so the manager
            // sees both systems and their conditions.
            db.AwaitChangeEvents();
            ConfigurationManager.Singleton.LoadConfigurations();
            var queue = PlaybackQueueManager.Singleton;
            // Every queued item becomes a QueuedAnnouncement, so the casts below hold.
            queue.AnnouncementFactory = (_, broadcast) => new QueuedAnnouncement(broadcast);

            queue.AddOrUpdate(Alarm(d1.Id, "a1"));
            queue.AddOrUpdate(Alarm(d2.Id, "a2"));
            var first = (QueuedAnnouncement)queue.Queue["a1"];
            // Repeating the same still active, unacked alarm keeps the existing announcement
            // object.
            queue.AddOrUpdate(Alarm(d1.Id, "a1"));
            Assert.Same(first, queue.Queue["a1"]);
            // The acked update is expected to dispose the queued announcement, while a1 stays in
            // the queue.
            queue.AddOrUpdate(Alarm(d1.Id, "a1", acked: true));
            Assert.True(first.IsDisposed);
            Assert.Equal(new[] { "a1", "a2" }, queue.Queue.Keys.OrderBy(k => k));

            // RemoveEvent drops one lifetime id; ClearDispatcherQueue then drops all of one
            // system's entries, here the last one left.
            queue.RemoveEvent("a1");
            Assert.Equal(new[] { "a2" }, queue.Queue.Keys);
            queue.ClearDispatcherQueue(d2.Id);
            Assert.Empty(queue.Queue);

            queue.AddOrUpdate(Alarm(d1.Id, "a1"));
            queue.AddOrUpdate(Alarm(d2.Id, "a2"));
            // Standby true removes the listed alarms and keeps a2. Leaving standby queues the
            // listed alarms again, and standby true with an empty list empties the whole queue.
            queue.DispatcherStandByModeUpdated(true, new List<Broadcast> { Alarm(d1.Id, "a1") });
            Assert.Equal(new[] { "a2" }, queue.Queue.Keys);
            queue.DispatcherStandByModeUpdated(false, new List<Broadcast> { Alarm(d1.Id, "a1") });
            Assert.Equal(new[] { "a1", "a2" }, queue.Queue.Keys.OrderBy(k => k));
            queue.DispatcherStandByModeUpdated(true, new List<Broadcast>());
            Assert.Empty(queue.Queue);
        }

        [Fact]
        public void BrokerAlarmsSkipSystemsWithTheAnnouncerOffAndFollowStandby()
        {
            using var db = new TempDatabase();
            var off = new ConfigurationItemEdit { Name = "off", IsAnnouncedInActiveUnack = true };
            var quiet = new ConfigurationItemEdit { Name = "quiet", AnnouncerEnabled = true, IsAnnouncedInActiveUnack = true };
            var loud = new ConfigurationItemEdit { Name = "loud", AnnouncerEnabled = true, IsAnnouncedInActiveUnack = true, IsAnnouncedInStandby = true };
            new ConfigurationRepository().Save(new ConfigurationEdit { ConfigurationItems = { off, quiet, loud } });
            var subscription = new Subscription();
            foreach (var item in new[] { off, quiet, loud })
            {
                subscription.AnnouncementConditions.Add(new AnnouncementCondition { DispatcherId = item.Id });
            }
            new SubscriptionRepository().Save(subscription);
            db.AwaitChangeEvents();
            ConfigurationManager.Singleton.LoadConfigurations();
            var queue = PlaybackQueueManager.Singleton;
            queue.AnnouncementFactory = (_, broadcast) => new QueuedAnnouncement(broadcast);
            // The queue is a singleton shared between tests, so entries left by earlier tests are
            // cleared first.
            queue.ClearEntireQueue();

            // The first argument is the standby flag. The "off" system has AnnouncerEnabled false,
            // so its alarm is not queued.
            queue.ProcessNotification(false, Alarm(off.Id, "off"));
            queue.ProcessNotification(false, Alarm(quiet.Id, "before standby"));
            Assert.Equal(new[] { "before standby" }, queue.Queue.Keys);

            // Entering standby clears the system's announcements; only a system that announces in
            // standby is still heard, and leaving standby is heard again.
            queue.ProcessNotification(true, Alarm(quiet.Id, "in standby"));
            // Only loud has IsAnnouncedInStandby, so its standby alarm is queued while quiet's
            // alarms are gone.
            queue.ProcessNotification(true, Alarm(loud.Id, "loud in standby"));
            Assert.Equal(new[] { "loud in standby" }, queue.Queue.Keys);
            // Quiet's alarm outside standby is queued again alongside loud's.
            queue.ProcessNotification(false, Alarm(quiet.Id, "after standby"));
            Assert.Equal(new[] { "after standby", "loud in standby" }, queue.Queue.Keys.OrderBy(k => k));
            // Cleared at the end too, so the singleton carries nothing into later tests.
            queue.ClearEntireQueue();
        }

        [Fact]
        public void FormatterFillsTheStoredFormatInItsTimeFormatAndAppliesSayAs()
        {
            using var db = new TempDatabase();
            var culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes the long time pattern, so 13:05:09 renders as 1:05:09
            // PM.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                var alarm = Alarm(Guid.NewGuid(), "TANK 7 HIHI").AlarmEvent;
                alarm.Condition.Description = "hi HI";
                alarm.Vtq.EventTime = new DateTime(2024, 1, 1, 13, 5, 9);
                var formatter = AlarmFormatManager.Singleton;

                // Nothing stored: the alarm name and the condition description, as before.
                Assert.Equal("TANK 7 HIHI hi HI", formatter.FormatAlarm(alarm, new AnnouncementCondition()));

                // {Unknown} is not a known placeholder and is expected to stay in the output as
                // written.
                new AlarmFormatRepository().Save(new AlarmFormat { AlarmFormatString = "{TagName}: {ConditionDescriptionName}, {ActiveState} at {EventTime} {Unknown}", AlarmTimeFormat = TimeFormatType.LongTime });
                // The case-sensitive item replaces only uppercase "HI" as a whole word, so "hi HI"
                // becomes "hi high" and "HIHI" is left. The other item turns "TANK" into "vessel"
                // regardless of case.
                new SayAsRepository().Save(new SayAs
                {
                    SayAsItems = new System.Collections.ObjectModel.ObservableCollection<SayAsItem>
                    {
                        new SayAsItem { OriginalText = "HI", ConvertedText = "high", IsCaseSensitive = true },
                        new SayAsItem { OriginalText = "tank", ConvertedText = "vessel" }
                    }
                });

                // ConditionDescriptionName takes the condition description and ActiveState renders
                // as "active"; the say-as items then change the filled text.
                Assert.Equal("vessel 7 HIHI: hi high, active at 1:05:09 PM {Unknown}", formatter.FormatAlarm(alarm, new AnnouncementCondition()));
            }
            finally
            {
                // Restores the thread's culture so later tests on this thread are unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task AlarmBrokerRaisesItsBackgroundEventsForQueuedMessages()
        {
            var configuration = new ConfigurationItemEdit { Name = "plant" };
            var raised = new List<string>();
            // Handlers may run off the test thread, so each write to the shared list is locked.
            AlarmBroker.ProcessNotificationHandler added = (id, _, broadcast) => { lock (raised) raised.Add($"{id == configuration.Id} {broadcast.AlarmEvent.AlarmLifetimeId}"); };
            AlarmBroker.InvalidateNotificationHandler removed = (_, alarmId) => { lock (raised) raised.Add("removed " + alarmId.AlarmLifetimeId); };
            AlarmBroker.InvalidateDispatcherEventsHandler cleared = _ => { lock (raised) raised.Add("cleared"); };
            // The events are static, so handlers are attached before the broker starts and
            // detached in finally to keep them out of other tests.
            AlarmBroker.ProcessNotificationEventBackground += added;
            AlarmBroker.InvalidateNotificationEventBackground += removed;
            AlarmBroker.InvalidateDispatcherEventsBackground += cleared;
            using var broker = new AlarmBroker();
            try
            {
                await broker.StartAsync(CancellationToken.None);
                var alarm = Alarm(configuration.Id, "a1").AlarmEvent;
                // Added is expected to raise the notification event with the configuration's id,
                // Removed the invalidate event with the key, and Cleared the dispatcher-clear
                // event.
                await AlarmBroker.EnqueueMessage(configuration, new DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent> { Action = ChangeAction.Added, Key = new UniqueAlarmId { AlarmLifetimeId = "a1" }, Value = new LivingAlarmEvent { AlarmEvent = alarm } });
                await AlarmBroker.EnqueueMessage(configuration, new DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent> { Action = ChangeAction.Removed, Key = new UniqueAlarmId { AlarmLifetimeId = "a1" } });
                await AlarmBroker.EnqueueMessage(configuration, new DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent> { Action = ChangeAction.Cleared });
                // Polls up to 100 times at 50 ms, about five seconds, until all three events are
                // recorded.
                for (var i = 0; i < 100 && raised.Count < 3; i++) await Task.Delay(50);
                await broker.StopAsync(CancellationToken.None);
            }
            finally
            {
                AlarmBroker.ProcessNotificationEventBackground -= added;
                AlarmBroker.InvalidateNotificationEventBackground -= removed;
                AlarmBroker.InvalidateDispatcherEventsBackground -= cleared;
            }

            // The events are expected in the order their messages were enqueued.
            Assert.Equal(new[] { "True a1", "removed a1", "cleared" }, raised);
        }

        [Fact]
        public void PairedSystemHelperTellsActiveAndStandbyFromTheTimeRanges()
        {
            var primary = new ConfigurationItemEdit { Name = "primary" };
            var secondary = new ConfigurationItemEdit { Name = "secondary" };
            var switchTime = new DateTime(2024, 1, 1, 12, 0, 0);
            // Before switchTime the primary is active and the secondary in standby; from
            // switchTime on they swap.
            var details = new PairedSystemDetails
            {
                PrimarySystem = primary,
                Secondary = secondary,
                TimeRanges = { (DateTime.MinValue, switchTime, true), (switchTime, DateTime.MaxValue, false) }
            };
            // The paired-system map is a private static field, so it is reached by reflection and
            // both names point at the same details.
            var systems = (System.Collections.Concurrent.ConcurrentDictionary<string, PairedSystemDetails>)typeof(PairedSystemHelper)
                .GetField("_pairedSystems", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            systems["primary"] = details;
            systems["secondary"] = details;
            try
            {
                Assert.Equal("Active", PairedSystemHelper.GetModeForSystemTime("primary", switchTime.AddHours(-1)));
                Assert.Equal("Standby", PairedSystemHelper.GetModeForSystemTime("secondary", switchTime.AddHours(-1)));
                Assert.Equal("Standby", PairedSystemHelper.GetModeForSystemTime("primary", switchTime.AddHours(1)));
                Assert.Equal("Active", PairedSystemHelper.GetModeForSystemTime("secondary", switchTime.AddHours(1)));
                // A name missing from the map is reported as Active.
                Assert.Equal("Active", PairedSystemHelper.GetModeForSystemTime("unpaired", switchTime));
            }
            finally
            {
                // Clearing the static map keeps these entries from leaking into other tests.
                systems.Clear();
            }
        }
    }
}
