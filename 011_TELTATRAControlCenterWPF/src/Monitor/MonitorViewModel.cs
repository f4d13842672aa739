/*
 * The alarm monitor: the living alarms of every connected Dispatcher, kept from AlarmBroker's UI
 * events, with the per-system counts the dashboard's current-alarm widget shows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Monitor
{
    public class MonitorViewModel : BaseViewModel
    {
        public MonitorViewModel()
        {
            Instance = this;
            AlarmBroker.ProcessNotificationEvent += HandleProcessNotification;
            AlarmBroker.InvalidateNotificationEvent += HandleInvalidateNotification;
            AlarmBroker.InvalidateDispatcherEvents += HandleInvalidateDispatcherEvents;
        }

        public static MonitorViewModel Instance { get; private set; }

        /// <summary>
        /// Raised after every change with the counts keyed by system name.
        /// </summary>
        public event Action<Dictionary<string, AlarmCounts>> OnAlarmCountUpdate;

        public ObservableCollection<Broadcast> Alarms { get; } = new ObservableCollection<Broadcast>();

        private void HandleProcessNotification(Guid dispatcherId, bool isInStandByMode, Broadcast broadcast)
        {
            var existing = Alarms.FirstOrDefault(a => a.DispatcherId == dispatcherId && a.AlarmEvent.AlarmLifetimeId == broadcast.AlarmEvent.AlarmLifetimeId);
            if (existing != null)
            {
                Alarms[Alarms.IndexOf(existing)] = broadcast;
            }
            else
            {
                Alarms.Add(broadcast);
            }

            UpdateCounts();
        }

        private void HandleInvalidateNotification(Guid dispatcherId, UniqueAlarmId alarmId)
        {
            foreach (var alarm in Alarms.Where(a => a.DispatcherId == dispatcherId && a.AlarmEvent.AlarmLifetimeId == alarmId.AlarmLifetimeId).ToList())
            {
                Alarms.Remove(alarm);
            }

            UpdateCounts();
        }

        private void HandleInvalidateDispatcherEvents(Guid dispatcherId)
        {
            foreach (var alarm in Alarms.Where(a => a.DispatcherId == dispatcherId).ToList())
            {
                Alarms.Remove(alarm);
            }

            UpdateCounts();
        }

        private void UpdateCounts()
        {
            var systems = new ConfigurationRepository().GetDefault().Result?.ConfigurationItems;
            if (systems == null)
            {
                return;
            }

            var counts = systems.ToDictionary(s => s.Name, s =>
            {
                var states = Alarms.Where(a => a.DispatcherId == s.Id).Select(a => a.AlarmEvent.State).ToList();
                return new AlarmCounts
                {
                    ActiveUnacked = states.Count(x => x.IsActive && !x.IsAcked),
                    ActiveAcked = states.Count(x => x.IsActive && x.IsAcked),
                    InactiveUnacked = states.Count(x => !x.IsActive && !x.IsAcked)
                };
            });
            OnAlarmCountUpdate?.Invoke(counts);
        }

        protected override void Dispose(bool disposing)
        {
            AlarmBroker.ProcessNotificationEvent -= HandleProcessNotification;
            AlarmBroker.InvalidateNotificationEvent -= HandleInvalidateNotification;
            AlarmBroker.InvalidateDispatcherEvents -= HandleInvalidateDispatcherEvents;
            base.Dispose(disposing);
        }
    }
}
