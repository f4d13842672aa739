/*
 * Copies settings from a separate Announcer LiteDB file under the common application data folder
 * into the Control Center's own repositories. It then sets the Control Center database's user
 * version to this migration's number. MigrateUp opens the old file, reads the first document of
 * each collection, and takes one of two paths for dispatcher and subscription data: an older
 * layout with one Connectivity record holding a host, or a newer layout with a Dispatcher
 * collection of several hosts. Say-as, audio and alarm-format settings follow in that order, and
 * the first failed save stops the chain before the version is written. The dispatcher item id
 * saved on the older path is kept in a field so the subscription step that follows can point
 * announcement conditions at it.
 */
using LiteDB;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Resources;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.ControlCenter.WPF.Migration
{
    /// <summary>
    /// Migration number 2. MigrateUp reports failure only when a repository save fails, so a
    /// missing or unopenable Announcer file still ends with success and the version set.
    /// </summary>
    internal class AnnouncerMigration : IPendingMigration
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Used by both the existence check in MigrateUp and the connection string, so both refer
        /// to the same Announcer.db.
        /// </summary>
        private static readonly string RepositoryDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TELTATRA Software\Announcer";
        /// <summary>
        /// Set only after the older-layout dispatcher item saves successfully, and read by
        /// MigrateOldSubscriptions when useOldDispatcherId is true; until then it is Guid.Empty.
        /// </summary>
        private Guid _dispatcherItemId;

        public int MigrationNumber => 2;

        /// <summary>
        /// LiteDB connection string: shared mode opens the file without holding it exclusively, and
        /// upgrade=true lets LiteDB convert an older data file format when it opens.
        /// </summary>
        private readonly string _repositoryPath =
            $"Filename={RepositoryDirectory}\\Announcer.db; Connection=shared; upgrade=true";

        public AnnouncerMigration(ILogger logger)
        {
            _logger = logger;
        }

        public GenericResult MigrateUp()
        {
            _logger.Log(LogType.Debug, 0, "Start migrating AnnouncerMigration migration....");

            // Without the file there is nothing to copy, but the version is still set and success
            // returned, so this case does not count as a failed migration.
            var filePath = RepositoryDirectory + "\\Announcer.db";
            if (!File.Exists(filePath))
            {
                _logger.Log(LogType.Debug, 0, "Unable to access Announcer database at " + filePath + ". Please check file permissions and restart Control Center.");

                DatabaseProvider
                    .ControlCenterDatabase.UserVersion = MigrationNumber;

                return new GenericResult(true);
            }

            if (TryGetAnnouncerDatabase(out var announcerDatabase))
            {
                // Only the first document of each collection is used and any further documents are
                // ignored; each variable is null when its collection is empty.
                var oldSubscription = announcerDatabase.GetCollection("Subscription").FindAll().FirstOrDefault();
                var oldConnectivity = announcerDatabase.GetCollection("Connectivity").FindAll().FirstOrDefault();
                var oldDispatcherItems = announcerDatabase.GetCollection("Dispatcher").FindAll().FirstOrDefault();

                GenericResult result;
                // The older layout needs a Subscription record plus a Connectivity record with a
                // non-empty DispatcherHostAddress. For example, a Connectivity host of "ops-host"
                // takes the old path. An empty host or a missing Connectivity record falls to the
                // Dispatcher-collection path, which does nothing unless both Subscription and
                // Dispatcher documents exist.
                if (oldSubscription != null && oldConnectivity != null && !string.IsNullOrEmpty(oldConnectivity["DispatcherHostAddress"].AsString))
                {
                    result = MigrateFromOldAnnouncer(oldSubscription, oldConnectivity);
                }
                else
                {
                    result = MigrateFromNewAnnouncer(oldSubscription, oldDispatcherItems);
                }

                // Each step returns as soon as a save fails and leaves the user version unchanged;
                // settings already saved by earlier steps remain, and later steps are skipped.
                if (!result.Succeeded)
                {
                    return result;
                }

                // Say-as, audio and alarm-format migration run on either path, each against the
                // same open old database.
                result = MigrateSayAs(announcerDatabase);
                if (!result.Succeeded)
                {
                    return result;
                }

                result = MigrateAudioSettings(announcerDatabase);
                if (!result.Succeeded)
                {
                    return result;
                }

                result = MigrateAlarmFormats(announcerDatabase);
                if (!result.Succeeded)
                {
                    return result;
                }
            }
            else
            {
                // The failure to open is only logged; control still falls through to setting the
                // version and returning success.
                _logger.Log(LogType.Debug, 0, "Unable to create lite database from database file. File might have been corrupted.");
            }

            _logger.Log(LogType.Debug, 0, "Done migrating AnnouncerMigration migration.");

            DatabaseProvider
                .ControlCenterDatabase.UserVersion = MigrationNumber;

            return new GenericResult(true);
        }

        /// <summary>
        /// Wraps InitializeDatabase so that a failure on its second attempt becomes a logged false
        /// instead of an exception escaping MigrateUp.
        /// </summary>
        private bool TryGetAnnouncerDatabase(out LiteDatabase announcerDatabase)
        {
            announcerDatabase = null;
            try
            {
                announcerDatabase = InitializeDatabase();
                return true;
            }
            catch (Exception e)
            {
                _logger.LogException(e, 0, "Error creating Announcer Database connection. Please ensure DB file is not being used by another process and the appropriate read/write permissions are set.");
                return false;
            }
        }

        /// <summary>
        /// Tries once, waits one second and tries again, so a short-lived lock on the file can
        /// clear. An exception from the second attempt is not caught here and reaches
        /// TryGetAnnouncerDatabase.
        /// </summary>
        private LiteDatabase InitializeDatabase()
        {
            try
            {
                return new LiteDatabase(_repositoryPath);
            }
            catch (Exception)
            {
                Thread.Sleep(1000);
                return new LiteDatabase(_repositoryPath);
            }
        }

        /// <summary>
        /// Order matters: the configuration step must save first, because that sets
        /// _dispatcherItemId, which MigrateOldSubscriptions then writes onto every announcement
        /// condition. When the host is invalid, subscriptions are skipped and the
        /// "DispatcherHostAddress" marker error is turned into success.
        /// </summary>
        private GenericResult MigrateFromOldAnnouncer(BsonDocument oldSubscription, BsonDocument oldConnectivity)
        {
            var result = CreateConfigurationItemEditFromOldConnectivity(oldSubscription, oldConnectivity);
            if (result.Succeeded)
            {
                result = MigrateOldSubscriptions(oldSubscription, true);
            }

            if (result.Error == "DispatcherHostAddress")
            {
                return new GenericResult(true);
            }

            return result;
        }

        /// <summary>
        /// Loads the default configuration or starts an empty one, then finds or creates the item
        /// for the old dispatcher host. It copies warning settings from Connectivity and
        /// announce-state flags from Subscription, enables the announcer, and saves the whole
        /// configuration.
        /// </summary>
        private GenericResult CreateConfigurationItemEditFromOldConnectivity(BsonDocument oldSubscription, BsonDocument oldConnectivity)
        {
            var configurationRepository = new ConfigurationRepository();

            var configurationEdit = configurationRepository.GetDefault().Result ?? new ConfigurationEdit
            {
                ConfigurationItems = new ObservableCollection<ConfigurationItemEdit>()
            };

            var dispatcherAddress = oldConnectivity["DispatcherHostAddress"].AsString;

            // MigrateUp already requires a non-empty host before taking this path. This check
            // returns the "DispatcherHostAddress" marker, which MigrateFromOldAnnouncer treats as
            // success.
            if (!IsHostValid(dispatcherAddress))
            {
                _logger.Log(LogType.Debug, 0, "Announcer Dispatcher host is null or empty");
                return new GenericResult("DispatcherHostAddress");
            }

            if (!TryGetConfigurationItemEdit(configurationEdit, dispatcherAddress, out var configurationItemEdit))
            {
                // A new item is named after its host and uses navigation port 4020. An existing
                // matching item keeps its name and port, and only its announcer fields are
                // overwritten.
                configurationItemEdit = new ConfigurationItemEdit {Name = dispatcherAddress, NavigationHost = dispatcherAddress, NavigationPort = 4020};
                configurationEdit.ConfigurationItems.Add(configurationItemEdit);
            }
            
            configurationItemEdit.AnnouncerWarningEnabled = oldConnectivity["IsConnectionWarningEnable"].AsBoolean;
            // The old store holds the interval as ticks; GetWarningRepeatTime converts them.
            configurationItemEdit.WarningRepeatTime = GetWarningRepeatTime(oldConnectivity["WarningRepeatTime"].AsInt64);
            configurationItemEdit.WarningMessage = oldConnectivity["WarningMessage"].AsString;

            configurationItemEdit.IsAnnouncedInActiveAcked = oldSubscription["IsAnnouncedInActiveAcked"].AsBoolean;
            configurationItemEdit.IsAnnouncedInActiveUnack = oldSubscription["IsAnnouncedInActiveUnack"].AsBoolean;
            configurationItemEdit.IsAnnouncedInInactiveAcked = oldSubscription["IsAnnouncedInInactiveAcked"].AsBoolean;
            configurationItemEdit.IsAnnouncedInInactiveUnack = oldSubscription["IsAnnouncedInInactiveUnack"].AsBoolean;
            configurationItemEdit.IsAnnouncedInStandby = oldSubscription["IsAnnouncedInStandby"].AsBoolean;

            configurationItemEdit.AnnouncerEnabled = true;

            var saveResult = configurationRepository.Save(configurationEdit);

            // _dispatcherItemId is copied from the item only after a successful save, so a failed
            // save leaves it unchanged.
            if (saveResult.Succeeded)
            {
                _dispatcherItemId = configurationItemEdit.Id;
            }

            if (!saveResult.Succeeded)
            {
                // A failed save keeps the repository result but replaces its error text with the
                // shared migration-save message; every Migrate method ends with the same pattern.
                return new GenericResult(saveResult)
                {
                    Error = ControlCenterStringResources.Message_MigrationSaveError
                };
            }

            return saveResult;
        }

        /// <summary>
        /// Does nothing and reports success unless both a Subscription and a Dispatcher document
        /// exist. Dispatcher items are saved before subscriptions, which keep the DispatcherId
        /// stored with each condition.
        /// </summary>
        private GenericResult MigrateFromNewAnnouncer(BsonDocument oldSubscription, BsonDocument dispatcherItems)
        {
            if (oldSubscription == null || dispatcherItems == null)
            {
                return new GenericResult(true);
            }

            var result = MigrateOldDispatcherItems(dispatcherItems);
            if (!result.Succeeded)
            {
                return result;
            }

            return MigrateOldSubscriptions(oldSubscription, false);
        }

        private GenericResult MigrateOldDispatcherItems(BsonDocument dispatcherDocument)
        {
            var configurationRepository = new ConfigurationRepository();

            var configurationEdit = configurationRepository.GetDefault().Result ?? new ConfigurationEdit
            {
                ConfigurationItems = new ObservableCollection<ConfigurationItemEdit>()
            };
            var errorMessage = new StringBuilder();

            // AsArray gives null for anything that is not an array, including a missing field. In
            // that case the method returns success without saving.
            var dispatcherCollection = dispatcherDocument["DispatcherCollection"].AsArray;
            if (dispatcherCollection == null)
            {
                return new GenericResult(true);
            }
            foreach (var dispatcher in dispatcherCollection)
            {
                var dispatcherHostAddress = dispatcher["DispatcherHostAddress"].AsString;
                var dispatcherName = dispatcher["Name"].AsString;

                // Null or empty hosts are skipped and noted in errorMessage, which is only logged,
                // so they do not fail the migration.
                if (!IsHostValid(dispatcherHostAddress))
                {
                    errorMessage.AppendLine($"Dispatcher Item name {dispatcherName} Dispatcher Host Address is null or empty.");
                    continue;
                }

                // Several old dispatchers with the same host resolve to one item, so for every
                // field set below the last one in the array wins.
                if (!TryGetConfigurationItemEdit(configurationEdit, dispatcherHostAddress, out var configurationItemEdit))
                {
                    configurationItemEdit = new ConfigurationItemEdit {Name = dispatcherName, NavigationHost = dispatcherHostAddress, NavigationPort = 4020};
                    configurationEdit.ConfigurationItems.Add(configurationItemEdit);
                }

                // The old dispatcher _id replaces the item's Id, also on a matched existing item.
                // This keeps the DispatcherId values copied onto announcement conditions by
                // MigrateOldSubscriptions pointing at this item.
                configurationItemEdit.Id = dispatcher["_id"].AsGuid;
                configurationItemEdit.AnnouncerEnabled = true;
                configurationItemEdit.AnnouncerWarningEnabled = dispatcher["IsConnectionWarningEnable"].AsBoolean;
                configurationItemEdit.WarningRepeatTime = GetWarningRepeatTime(dispatcher["WarningRepeatTime"].AsInt64);
                configurationItemEdit.WarningMessage = dispatcher["WarningMessage"].AsString;
                configurationItemEdit.IsAnnouncedInActiveUnack = dispatcher["IsAnnouncedInActiveUnack"].AsBoolean;
                configurationItemEdit.IsAnnouncedInInactiveUnack = dispatcher["IsAnnouncedInInactiveUnack"].AsBoolean;
                configurationItemEdit.IsAnnouncedInActiveAcked = dispatcher["IsAnnouncedInActiveAcked"].AsBoolean;
                configurationItemEdit.IsAnnouncedInInactiveAcked = dispatcher["IsAnnouncedInInactiveAcked"].AsBoolean;
                configurationItemEdit.IsAnnouncedInStandby = dispatcher["IsAnnouncedInStandby"].AsBoolean;
            }

            // Logged on every run, with an empty list when every host was valid.
            _logger.Log(LogType.Debug, 0, $"Migrating configuration had few errors: {errorMessage}");

            // All dispatchers are written in a single save after the loop, so one failure drops
            // every item from this call.
            var saveResult = configurationRepository.Save(configurationEdit);
            if (!saveResult.Succeeded)
            {
                return new GenericResult(saveResult)
                {
                    Error = ControlCenterStringResources.Message_MigrationSaveError
                };
            }

            return saveResult;
        }

        /// <summary>
        /// Merges the old announcement conditions into the default subscription by Id: matches are
        /// updated in place, others are appended, and null entries are skipped. With
        /// useOldDispatcherId, the one migrated dispatcher id replaces each stored DispatcherId,
        /// because the older layout carries a single host.
        /// </summary>
        private GenericResult MigrateOldSubscriptions(BsonDocument subscriptionDocument, bool useOldDispatcherId)
        {
            var subscriptionRepository = new SubscriptionRepository();

            var subscription = subscriptionRepository.GetDefault().Result ?? new Subscription
            {
                AnnouncementConditions = new ObservableCollection<AnnouncementCondition>()
            };

            var announcements = subscriptionDocument["AnnouncementConditions"].AsArray;
            if (announcements == null)
            {
                return new GenericResult(true);
            }
            foreach (var announcement in announcements.Where(c=> c != null))
            {
                var id = announcement["_id"].AsGuid;

                var announcementCondition =
                    subscription.AnnouncementConditions.FirstOrDefault(a => a.Id == id);

                if (announcementCondition == null)
                {
                    announcementCondition = new AnnouncementCondition();
                    subscription.AnnouncementConditions.Add(announcementCondition);
                }

                announcementCondition.Id = announcement["_id"].AsGuid;
                announcementCondition.DispatcherId = useOldDispatcherId ? _dispatcherItemId : announcement["DispatcherId"].AsGuid;
                announcementCondition.StrategyId = announcement["StrategyId"].AsGuid;
                announcementCondition.MessagePrefix = announcement["MessagePrefix"].AsString;
                // RepeatInterval is also stored as ticks, so it gets the same conversion as the
                // warning repeat time.
                announcementCondition.RepeatInterval = GetWarningRepeatTime(announcement["RepeatInterval"].AsInt64);
            }

            var saveResult = subscriptionRepository.Save(subscription);
            if (!saveResult.Succeeded)
            {
                return new GenericResult(saveResult)
                {
                    Error = ControlCenterStringResources.Message_MigrationSaveError
                };
            }

            return saveResult;
        }

        /// <summary>
        /// Same merge-by-Id pattern as MigrateOldSubscriptions, applied to text substitutions.
        /// Returns success without saving when there is no SayAs record or its SayAsItems is not an
        /// array.
        /// </summary>
        private GenericResult MigrateSayAs(LiteDatabase oldAnnouncerDatabase)
        {
            var oldSayAs = oldAnnouncerDatabase.GetCollection("SayAs").FindAll().FirstOrDefault();
            if (oldSayAs == null)
            {
                return new GenericResult(true);
            }
            var sayAsRepository = new SayAsRepository();
            var sayAs = sayAsRepository.GetDefault().Result ?? new SayAs
            {
                SayAsItems = new ObservableCollection<SayAsItem>()
            };

            var sayAsItems = oldSayAs["SayAsItems"].AsArray;
            if (sayAsItems == null)
            {
                return new GenericResult(true);
            }

            foreach (var sayAsItem in sayAsItems.Where(c => c != null))
            {
                var id = sayAsItem["_id"].AsGuid;

                var sayAsItemEdit =
                    sayAs.SayAsItems.FirstOrDefault(s => s.Id == id);

                if (sayAsItemEdit == null)
                {
                    sayAsItemEdit = new SayAsItem();
                    sayAs.SayAsItems.Add(sayAsItemEdit);
                }

                sayAsItemEdit.Id = sayAsItem["_id"].AsGuid;
                sayAsItemEdit.OriginalText = sayAsItem["OriginalText"].AsString;
                sayAsItemEdit.ConvertedText = sayAsItem["ConvertedText"].AsString;
                sayAsItemEdit.IsCaseSensitive = sayAsItem["IsCaseSensitive"].AsBoolean;
            }

            var saveResult = sayAsRepository.Save(sayAs);
            if (!saveResult.Succeeded)
            {
                return new GenericResult(saveResult)
                {
                    Error = ControlCenterStringResources.Message_MigrationSaveError
                };
            }

            return saveResult;
        }

        /// <summary>
        /// Overwrites the four audio fields of the stored default settings, or of a new
        /// AudioSettings when none exists, with the old values.
        /// </summary>
        private GenericResult MigrateAudioSettings(LiteDatabase oldAnnouncerDatabase)
        {
            var oldAudioSettings = oldAnnouncerDatabase.GetCollection("AudioSettings").FindAll().FirstOrDefault();
            if (oldAudioSettings == null)
            {
                return new GenericResult(true);
            }

            var audioSettingsRepository = new AudioSettingsRepository();

            var audioSettingsEdit = audioSettingsRepository.GetDefault().Result ?? new AudioSettings();

            audioSettingsEdit.AudioDevice = oldAudioSettings["AudioDevice"].AsString;
            audioSettingsEdit.SelectedVoiceName = oldAudioSettings["SelectedVoiceName"].AsString;
            audioSettingsEdit.SpeakingRate = oldAudioSettings["SpeakingRate"].AsInt32;
            audioSettingsEdit.Volume = oldAudioSettings["Volume"].AsInt32;

            var saveResult = audioSettingsRepository.Save(audioSettingsEdit);
            if (!saveResult.Succeeded)
            {
                return new GenericResult(saveResult)
                {
                    Error = ControlCenterStringResources.Message_MigrationSaveError
                };
            }

            return saveResult;
        }

        /// <summary>
        /// Copies the format string and parses the stored time-format name; an unknown name falls
        /// back to ShortTime through ParseAlarmFormat.
        /// </summary>
        private GenericResult MigrateAlarmFormats(LiteDatabase oldAnnouncerDatabase)
        {
            var oldAlarmFormats = oldAnnouncerDatabase.GetCollection("AlarmFormat").FindAll().FirstOrDefault();
            if (oldAlarmFormats == null)
            {
                return new GenericResult(true);
            }

            var alarmFormatRepository = new AlarmFormatRepository();

            var alarmFormatEdit = alarmFormatRepository.GetDefault().Result ?? new AlarmFormat();

            alarmFormatEdit.AlarmFormatString = oldAlarmFormats["AlarmFormatString"].AsString;
            alarmFormatEdit.AlarmTimeFormat = ParseAlarmFormat(oldAlarmFormats["AlarmTimeFormat"].AsString);

            var saveResult = alarmFormatRepository.Save(alarmFormatEdit);

            if (!saveResult.Succeeded)
            {
                return new GenericResult(saveResult)
                {
                    Error = ControlCenterStringResources.Message_MigrationSaveError
                };
            }

            return saveResult;
        }

        /// <summary>
        /// Ticks are 100-nanosecond units, so 300000000 ticks become 30 seconds.
        /// </summary>
        private TimeSpan GetWarningRepeatTime(long ticks)
        {
            return TimeSpan.FromTicks(ticks);
        }

        /// <summary>
        /// Enum.TryParse matches the stored name case-sensitively and also accepts numeric text;
        /// null or an unmatched name gives ShortTime.
        /// </summary>
        private TimeFormatType ParseAlarmFormat(string alarmTimeFormat)
        {
            if (Enum.TryParse(alarmTimeFormat, out TimeFormatType result))
            {
                return result;
            }

            return TimeFormatType.ShortTime;
        }

        /// <summary>
        /// Rejects only null or empty strings; whitespace or malformed host text passes.
        /// </summary>
        private  bool IsHostValid(string dispatcherHostAddress)
        {
            return !string.IsNullOrEmpty(dispatcherHostAddress);
        }

        /// <summary>
        /// "localhost" and this machine's name count as one host, so "localhost" finds an item
        /// stored under the machine name and the reverse, compared exactly. Any other host is
        /// compared ignoring case, so "Plant-A" matches an item whose host is "plant-a".
        /// </summary>
        private  bool TryGetConfigurationItemEdit(ConfigurationEdit configurationEdit, string dispatcherHostAddress,  out ConfigurationItemEdit configurationItemEdit)
        {
            if (dispatcherHostAddress == "localhost" || dispatcherHostAddress == Environment.MachineName)
            {
                configurationItemEdit = configurationEdit.ConfigurationItems.FirstOrDefault(c =>
                    c.NavigationHost == "localhost" || c.NavigationHost == Environment.MachineName);
            }
            else
            {
                configurationItemEdit = configurationEdit.ConfigurationItems.FirstOrDefault(c =>
                    string.Equals(c.NavigationHost, dispatcherHostAddress, StringComparison.InvariantCultureIgnoreCase));
            }
            return configurationItemEdit != null;
        }
    }
}
