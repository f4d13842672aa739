/*
 * Performs the one-time move from the old single-connection layout to the dispatcher layout.
 * MigrateUp reads the first document of the old Subscription and Connectivity collections and
 * migrates only when both exist and a dispatcher host address is set. The migration then builds
 * one dispatcher item named "Dispatcher" from those documents, adding the domain user found in the
 * application's WCF client configuration. It saves that item and re-links every announcement
 * condition of the default subscription to the item's Id. The old documents are only read here.
 */
namespace TELTATRA.Announcer.Runtime.Migration
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LiteDB;
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using TELTATRA.Announcer.Runtime.DataRepository.Repositories;
    using TELTATRA.Core.WPF.Contracts;
    using TELTATRA.Core.WPF.Enumerations;
    using TELTATRA.Core.WPF.Helpers;

    /// <summary>
    /// First migration to do first time migration for the application
    /// </summary>
    class FirstMigration : IPendingMigration
    {
        public ILogger Logger { get; set; } = new RuntimeLogger();

        /// <summary>
        /// Check if we need to migrate or not and apply the migration
        /// </summary>
        public void MigrateUp()
        {
            Logger.Log(LogType.Information, 0, "Start migrating FirstMigration migration....");

            // Only the first document of each old collection is used; any further documents are
            // ignored, and an empty collection gives null.
            var oldSubscription = DatabaseProvider.AnnouncerDatabase.GetCollection
                ("Subscription", BsonAutoId.ObjectId).FindAll().FirstOrDefault();
            var oldConnectivity = DatabaseProvider.AnnouncerDatabase.GetCollection
                ("Connectivity", BsonAutoId.ObjectId).FindAll().FirstOrDefault();

            // Without both documents and a non-empty host there is nothing to migrate, and
            // MigrateUp only logs its start and end, so a fresh database passes through without
            // error.
            if (oldSubscription != null && oldConnectivity != null && !string.IsNullOrEmpty(oldConnectivity["DispatcherHostAddress"].AsString)) {
                Migrate(oldSubscription, oldConnectivity);
            }

            Logger.Log(LogType.Information, 0, "Done migrating FirstMigration migration.");
        }

        /// <summary>
        /// Migrate our old Announcer configuration to new dispatcher structure.
        /// 
        /// For AnnouncementConditions they will keep living in DB
        /// But we will attach them to a newly created dispatcher
        /// named "Dispatcher".
        /// 
        /// For Subscription things that we think that we need to transfer to the new dispatcher:
        ///     1. IsAnnoucedInStandby
        ///     2. IsAnnouncedInActivedAcked
        ///     3. IsAnnouncedInActiveUnack
        ///     4. IsAnnouncedInInactiveAcked
        ///     5. IsAnnouncedInInactiveUnack
        /// 
        /// For Connectivity:
        ///     1. DispatcherHostName (transfer to our new dispatcher structure)
        ///     2. From App.config, migrate the Domain User (the new dispatcher is always secure)
        ///     2. IsConnectionWarningEnable (transfer to new dispacher)
        ///     3. WarningRepeatTime (transfer to new dispacher)
        ///     4. WarningMessage (transfer to new dispacher)
        /// </summary>
        /// <param name="oldSubscription">Subscription document using old model</param>
        /// <param name="oldConnectivity">Connectivity document using old model</param>
        private void Migrate(BsonDocument oldSubscription, BsonDocument oldConnectivity)
        {
            //1. Subscription
            DispatcherItem dispatcherItem = CreateDispatcherItem(oldSubscription, oldConnectivity);
            // Must follow CreateDispatcherItem, because the conditions are pointed at the Id of
            // the item that call has just saved.
            UpdateAnnouncements(dispatcherItem);
        }

        /// <summary>
        /// Taking our annoucements and change DispatcherId (which is new property on our Announcement model)
        /// to our newly created dispatcher Id
        /// </summary>
        /// <param name="dispatcherItem">new dispatcherItem</param>
        private static void UpdateAnnouncements(DispatcherItem dispatcherItem)
        {
            // Every condition of the default subscription is assigned to the single new dispatcher
            // item, whatever DispatcherId it already carried, and the whole subscription is saved
            // back at once.
            var subscriptionRepository = new SubscriptionRepository();
            Subscription subscription = subscriptionRepository.GetDefault();
            foreach (AnnouncementCondition condition in subscription.AnnouncementConditions) {
                condition.DispatcherId = dispatcherItem.Id;

            }
            subscriptionRepository.Save(subscription);
        }

        ///<summary>
        /// Create dispatcherItem and then create new dispatcher and add it to the dispatcherItem
        /// Finally save our new dispatcher and WE ARE DONE
        ///</summary>
        ///<param name="oldSubscription">Subscription document using old model</param>
        ///<param name="oldConnectivity">Connectivity document using old model</param>
        private DispatcherItem CreateDispatcherItem(BsonDocument oldSubscription, BsonDocument oldConnectivity)
        {
            var dispatcherRepo = new DispatcherRepository();
            var dispatcher = new Dispatcher
            {
                DispatcherCollection = new ObservableCollection<DispatcherItem>()
            };

            var dispatcherItem = new DispatcherItem();
            // Only Item2, the domain user, is used; IsSecure is set to true below whatever binding
            // the configuration names, and an empty string is stored when no matching endpoint is
            // configured.
            Tuple<bool, string> readConfig = ReadInfoAppConfig();

            dispatcherItem.Name = "Dispatcher";
            dispatcherItem.IsSecure = true;
            dispatcherItem.DomainUser = readConfig.Item2;
            // Connectivity values are copied one to one, except WarningRepeatTime, which the old
            // document stores as Int64 ticks.
            dispatcherItem.DispatcherHostAddress = oldConnectivity["DispatcherHostAddress"].AsString;
            dispatcherItem.IsConnectionWarningEnable = oldConnectivity["IsConnectionWarningEnable"].AsBoolean;
            dispatcherItem.WarningRepeatTime = GetWarningRepeatTime(oldConnectivity["WarningRepeatTime"].AsInt64);
            dispatcherItem.WarningMessage = oldConnectivity["WarningMessage"].AsString;
            //Subscriptions
            dispatcherItem.IsAnnouncedInActiveAcked = oldSubscription["IsAnnouncedInActiveAcked"].AsBoolean;
            dispatcherItem.IsAnnouncedInActiveUnack = oldSubscription["IsAnnouncedInActiveUnack"].AsBoolean;
            dispatcherItem.IsAnnouncedInInactiveAcked = oldSubscription["IsAnnouncedInInactiveAcked"].AsBoolean;
            dispatcherItem.IsAnnouncedInInactiveUnack = oldSubscription["IsAnnouncedInInactiveUnack"].AsBoolean;
            dispatcherItem.IsAnnouncedInStandby = oldSubscription["IsAnnouncedInStandby"].AsBoolean;

            // The new Dispatcher holds only this item and is saved through DispatcherRepository
            // before the item is returned for re-linking the conditions.
            dispatcher.DispatcherCollection.Add(dispatcherItem);
            dispatcherRepo.Save(dispatcher);

            return dispatcherItem;
        }

        /// <summary>
        /// Construct timespan from ticks
        /// </summary>
        /// <param name="ticks">time span ticks</param>
        private TimeSpan GetWarningRepeatTime(Int64 ticks)
        {
            // One tick is 100 nanoseconds, so a stored value of 300000000 becomes a 30 second
            // repeat time.
            return TimeSpan.FromTicks(ticks);
        }

        /// <summary>
        /// Read Announcer.exe.config to get our
        /// user and bindingConfiguration
        /// </summary>
        private Tuple<bool, string> ReadInfoAppConfig()
        {

            /*
             * [1] means, if we have configured Secure or NonSecure
             * [2] means our User Domain string  
             */
            bool isSecure = false;
            string domainUser = string.Empty;
                
            try
            {
                // If the client section is missing, the cast yields null and the next line throws;
                // the catch turns that into a logged error and the default result.
                System.ServiceModel.Configuration.ClientSection section =
                (System.ServiceModel.Configuration.ClientSection)System.Configuration.ConfigurationManager.GetSection("system.serviceModel/client");

                if (section.Endpoints.Count > 0)
                {
                    foreach (System.ServiceModel.Configuration.ChannelEndpointElement endpoint in section.Endpoints)
                    {
                        if (endpoint != null)
                        {
                            // Endpoints are matched by a substring of their address; when several
                            // match, the last one in the section wins.
                            if (endpoint.Address.AbsoluteUri.Contains("DispatcherService"))
                            {
                                // The name comparison is exact and case-sensitive, so only a
                                // binding configuration named exactly WsHttpBinding_Secure counts
                                // as secure.
                                isSecure = endpoint.BindingConfiguration == "WsHttpBinding_Secure" ? true : false;
                                domainUser = endpoint.Identity.UserPrincipalName.Value;
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Log(LogType.Error, 0, $"Following error occurred while reading endpoint configuration from the App.config. {e}");
            }

            // Returns false and an empty string when nothing matched or when reading the
            // configuration failed.
            return new Tuple<bool, string>(isSecure, domainUser);
        }
    }
}
