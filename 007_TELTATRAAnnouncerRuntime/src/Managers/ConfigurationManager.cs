/*
 * Keeps one in-memory Configuration per dispatcher item and answers announcement questions for
 * broadcasts by their DispatcherItemId. The single instance builds the list in its constructor. It
 * rebuilds the list whenever either repository reports a model change, pairing each dispatcher
 * item with the announcement conditions that point at it. The query methods look up the matching
 * Configuration and delegate to it.
 */
namespace TELTATRA.Announcer.Runtime.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using TELTATRA.Announcer.Runtime.DataRepository.Repositories;
    using TELTATRA.Announcer.Runtime.Interfaces;
    using TELTATRA.Announcer.Runtime.Models;
    using TELTATRA.Core.WPF.Enumerations;
    using TELTATRA.Core.WPF.Helpers;

    public class ConfigurationManager
    {
        private readonly object _loadLock = new object();
        private static readonly ConfigurationManager Instance = new ConfigurationManager();

        public IDispatcherRepository DispatcherRepository { get; set; } = new DispatcherRepository();
        public ISubscriptionRepository SubscriptionRepository { get; set; } = new SubscriptionRepository();

        public SynchronizedCollection<Configuration> Configurations { get; private set; } = new SynchronizedCollection<Configuration>();

        #region Singleton
        public static ConfigurationManager Singleton => Instance;

        private ConfigurationManager()
        {
            LoadConfigurations();

            // Handlers attach to the repository instances present at construction; assigning
            // another repository to the property later does not re-subscribe.
            DispatcherRepository.ModelChanged += (sender, args) =>
            {
                LoadConfigurations();
            };

            SubscriptionRepository.ModelChanged += (sender, args) =>
            {
                LoadConfigurations();
            };
        }
        #endregion

        public void LoadConfigurations()
        {
            // The lock serialises reloads against each other and against the lookups in this
            // class, so those lookups never see an empty or partly filled list mid-reload.
            lock (_loadLock)
            {
                // Cleared before the checks, so with no subscription or no dispatcher the list
                // stays empty and every dispatcher lookup finds nothing.
                Configurations.Clear();
                var subscription = SubscriptionRepository.GetDefault();

                if(subscription == null)
                {
                    Logger.Log(LogType.Information, 0, "No Subscriptions configured");
                    return;
                }

                var multiDispatcher = DispatcherRepository.GetDefault();

                if(multiDispatcher == null)
                {
                    Logger.Log(LogType.Information, 0, "No Dispatchers configured");
                    return;
                }

                foreach (var dispatcher in multiDispatcher.DispatcherCollection)
                {
                    // Conditions whose DispatcherId matches no dispatcher item end up in no
                    // Configuration.
                    var announcements = subscription.AnnouncementConditions.Where(a => a.DispatcherId == dispatcher.Id).ToList();
                    Configurations.Add(new Configuration(announcements, dispatcher));
                }
            }
        }

        public bool IsAnnouncedInStandby(List<AnnouncerBroadcast> broadcasts) {
            // Only the first broadcast's dispatcher decides the answer; an unknown dispatcher id
            // gives false.
            var dispatcherItemId = broadcasts.FirstOrDefault().DispatcherItemId;
            var dispatcher = GetDispatcherConfiguration(dispatcherItemId);
            if(dispatcher == null) {
                return false;
            }
            return dispatcher.DispatcherItem.IsAnnouncedInStandby;
        }

        public bool AreAllDispatchersAnnouncedInStandby()
        {
            // All returns true on an empty list, so with no configurations loaded this reports
            // true; a null entry or a null DispatcherItem counts as not announced in standby.
            lock (_loadLock)
            {
                return Configurations.All(d => d?.DispatcherItem?.IsAnnouncedInStandby == true);
            }
        }

        public AnnouncementCondition GetConditionMatch(AnnouncerBroadcast broadcast)
        {
            return GetDispatcherConfiguration(broadcast.DispatcherItemId)?.GetConditionMatch(broadcast.StrategyId);
        }

        public bool IsPlayable(AnnouncerBroadcast broadcast)
        {
            return GetDispatcherConfiguration(broadcast.DispatcherItemId)?.IsPlayable(broadcast) == true;
        }

        private Configuration GetDispatcherConfiguration(Guid dispatcherItemId)
        {
            lock (_loadLock)
            {
                return Configurations.FirstOrDefault(d => d.DispatcherItem.Id == dispatcherItemId);
            }
        }
    }
}
