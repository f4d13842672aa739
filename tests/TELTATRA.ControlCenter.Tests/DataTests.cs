/*
 * Checks the ControlCenter data layer on a fresh LiteDB file per test: each repository saves and
 * reloads its settings, MigrationManager takes a new database up through its numbered migrations,
 * and AnnouncerMigration imports an older announcer database into the new model. TempDatabase and
 * the announcer test change static state, so the assembly attribute below runs every test class
 * one after another. A stub IAppSettings stands in for the configuration that MigrationFactory and
 * the migrations read, and the dashboard migration is left out because its widgets cannot be built
 * on Mono.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using LiteDB;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.Announcer.Runtime.DataRepository.Models;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.Announcer.Enum;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Migration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRA.ControlCenter.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Returns each caller's default value, so the migrations run on built-in defaults.
        /// </summary>
        private class Settings : IAppSettings
        {
            public bool IsSecure => false;
            public IConfiguration Configuration => null;
            public T TryGetValue<T>(string key, T defaultValue) => defaultValue;
        }

        [Fact]
        public void RepositoriesSaveAndReloadTheSettings()
        {
            using var db = new TempDatabase();
            var dispatcherId = Guid.NewGuid();
            // The system gets a known Id so the announcement condition saved next can refer to it.
            new ConfigurationRepository().Save(new ConfigurationEdit { ConfigurationItems = { new ConfigurationItemEdit { Id = dispatcherId, Name = "plant", NavigationHost = "localhost", NavigationPort = 4020, IsAnnouncedInActiveUnack = true, WarningRepeatTime = TimeSpan.FromMinutes(2) } } });
            var subscription = new Subscription();
            subscription.AnnouncementConditions.Add(new AnnouncementCondition { DispatcherId = dispatcherId, MessagePrefixType = AudioType.WavFile, MessagePrefix = "alarm.wav" });
            new SubscriptionRepository().Save(subscription);
            new SayAsRepository().Save(new SayAs { SayAsItems = new ObservableCollection<SayAsItem> { new SayAsItem { OriginalText = "HIHI", ConvertedText = "high high" } } });
            new AudioSettingsRepository().Save(new AudioSettings { SelectedVoiceName = "voice", Volume = 80, SpeakingRate = 2 });

            var item = new ConfigurationRepository().GetDefault().Result.ConfigurationItems.Single();
            // NavigationGrpcHost joins host and port, so "localhost" and 4020 read back as
            // "localhost:4020".
            Assert.Equal(("plant", "localhost:4020", true, TimeSpan.FromMinutes(2)), (item.Name, item.NavigationGrpcHost, item.IsAnnouncedInActiveUnack, item.WarningRepeatTime));
            var condition = new SubscriptionRepository().GetDefault().Result.AnnouncementConditions.Single();
            // RepeatInterval was never set on the saved condition, so the 15 minutes here is the
            // value it gets by default.
            Assert.Equal((dispatcherId, AudioType.WavFile, "alarm.wav", TimeSpan.FromMinutes(15)), (condition.DispatcherId, condition.MessagePrefixType, condition.MessagePrefix, condition.RepeatInterval));
            Assert.Equal("high high", new SayAsRepository().GetDefault().Result.SayAsItems.Single().ConvertedText);
            var audio = new AudioSettingsRepository().GetDefault().Result;
            Assert.Equal(("voice", 80, 2), (audio.SelectedVoiceName, audio.Volume, audio.SpeakingRate));
        }

        /// <summary>
        /// The default dashboard (level 3) holds widgets whose views are WPF types, which Mono
        /// cannot load, so this runs the steps before it.
        /// </summary>
        private class WithoutDashboard : IMigrationFactory
        {
            /// <summary>
            /// Takes the full migration list and drops DashboardMigration, keeping the order of the
            /// rest.
            /// </summary>
            public List<IPendingMigration> GetMigration() =>
                new MigrationFactory(new RuntimeLogger(), new Settings(), null).GetMigration().Where(m => !(m is DashboardMigration)).ToList();
        }

        [Fact]
        public void FreshDatabaseMigratesToTheLatestLevel()
        {
            using var db = new TempDatabase();
            var factory = new MigrationFactory(new RuntimeLogger(), new Settings(), null);
            // On an empty database all three levels are pending.
            Assert.Equal(new[] { 1, 2, 3 }, factory.GetMigration().Select(m => m.MigrationNumber));

            // No Dispatcher can be asked for the log connection string: FirstRun logs that and goes on.
            var manager = new MigrationManager(new RuntimeLogger(), new WithoutDashboard());
            // Runs only levels 1 and 2, since WithoutDashboard leaves out level 3.
            Assert.True(manager.MigrateToLatest().Succeeded);

            Assert.True(manager.HasPerformMigration);
            // UserVersion records the last level applied, here 2.
            Assert.Equal(2, db.Database.UserVersion);
            var item = new ConfigurationRepository().GetDefault().Result.ConfigurationItems.Single();
            // The first run leaves one system on localhost:4020 with live data enabled.
            Assert.Equal(("localhost", 4020, true), (item.NavigationHost, item.NavigationPort, item.LiveEnabled));
            // The same factory now lists only level 3, the one above the database's UserVersion.
            Assert.Equal(new[] { 3 }, factory.GetMigration().Select(m => m.MigrationNumber));
        }

        [Fact]
        public void AnnouncerMigrationMovesTheOldAnnouncerDatabase()
        {
            using var db = new TempDatabase();
            // The old announcer database goes into its own subfolder of the test folder, which is
            // deleted on dispose.
            var oldFolder = Path.Combine(db.Folder, "Announcer");
            Directory.CreateDirectory(oldFolder);
            var migrationType = typeof(MigrationManager).Assembly.GetType("TELTATRA.ControlCenter.WPF.Migration.AnnouncerMigration");
            // RepositoryDirectory is a private static field, so it is read and replaced through
            // reflection and restored in the finally block below.
            var field = migrationType.GetField("RepositoryDirectory", BindingFlags.NonPublic | BindingFlags.Static);
            var oldPath = field.GetValue(null);
            field.SetValue(null, oldFolder);
            try
            {
                var conditionId = Guid.NewGuid();
                using (var old = new LiteDatabase(oldFolder + "\\Announcer.db"))
                {
                    // Old-format records written as raw BSON: durations are stored as ticks, and
                    // the condition's DispatcherId is Guid.Empty until the migration links it.
                    old.GetCollection("Subscription").Insert(new BsonDocument
                    {
                        ["IsAnnouncedInActiveAcked"] = false, ["IsAnnouncedInActiveUnack"] = true, ["IsAnnouncedInInactiveAcked"] = false,
                        ["IsAnnouncedInInactiveUnack"] = true, ["IsAnnouncedInStandby"] = false,
                        ["AnnouncementConditions"] = new BsonArray(new BsonDocument
                        {
                            ["_id"] = conditionId, ["DispatcherId"] = Guid.Empty, ["StrategyId"] = Guid.Empty,
                            ["MessagePrefix"] = "Attention", ["RepeatInterval"] = TimeSpan.FromMinutes(10).Ticks
                        })
                    });
                    // The old host address is what the migration turns into a system of the new
                    // configuration.
                    old.GetCollection("Connectivity").Insert(new BsonDocument
                    {
                        ["DispatcherHostAddress"] = "plant-server", ["IsConnectionWarningEnable"] = true,
                        ["WarningRepeatTime"] = TimeSpan.FromSeconds(30).Ticks, ["WarningMessage"] = "Dispatcher lost"
                    });
                    old.GetCollection("SayAs").Insert(new BsonDocument { ["SayAsItems"] = new BsonArray(new BsonDocument { ["_id"] = Guid.NewGuid(), ["OriginalText"] = "LO", ["ConvertedText"] = "low", ["IsCaseSensitive"] = true }) });
                    old.GetCollection("AudioSettings").Insert(new BsonDocument { ["AudioDevice"] = "", ["SelectedVoiceName"] = "voice", ["SpeakingRate"] = 1, ["Volume"] = 70 });
                    old.GetCollection("AlarmFormat").Insert(new BsonDocument { ["AlarmFormatString"] = "{Name}", ["AlarmTimeFormat"] = "LongTime" });
                }

                // a system saved without a host is passed over
                new ConfigurationRepository().Save(new ConfigurationEdit { ConfigurationItems = { new ConfigurationItemEdit { Name = "no host" } } });
                // The migration type is not public, so it is built through Activator with a
                // RuntimeLogger as its constructor argument.
                Assert.True(((IPendingMigration)Activator.CreateInstance(migrationType, new RuntimeLogger())).MigrateUp().Succeeded);

                // Running this migration alone also leaves the database at level 2.
                Assert.Equal(2, db.Database.UserVersion);
                // The imported system is named after the old host address, and its warning
                // settings and announcement flags come from the Connectivity and Subscription
                // records.
                var item = new ConfigurationRepository().GetDefault().Result.ConfigurationItems.Single(i => i.Name == "plant-server");
                Assert.Equal(("plant-server", true, TimeSpan.FromSeconds(30), "Dispatcher lost", true, true), (item.Name, item.AnnouncerWarningEnabled, item.WarningRepeatTime, item.WarningMessage, item.IsAnnouncedInActiveUnack, item.AnnouncerEnabled));
                // The old record had no port, so the system gets 4020.
                Assert.Equal(("plant-server", 4020), (item.NavigationHost, item.NavigationPort));
                var condition = new SubscriptionRepository().GetDefault().Result.AnnouncementConditions.Single();
                // The condition keeps its old Id, and its Guid.Empty DispatcherId is replaced by
                // the Id of the imported system; 10 minutes of ticks read back as a TimeSpan.
                Assert.Equal((conditionId, item.Id, "Attention", TimeSpan.FromMinutes(10)), (condition.Id, condition.DispatcherId, condition.MessagePrefix, condition.RepeatInterval));
                Assert.Equal("low", new SayAsRepository().GetDefault().Result.SayAsItems.Single().ConvertedText);
                Assert.Equal(70, new AudioSettingsRepository().GetDefault().Result.Volume);
                Assert.Equal(TimeFormatType.LongTime, new AlarmFormatRepository().GetDefault().Result.AlarmTimeFormat);
            }
            finally
            {
                // Restored even when an assertion fails, so later tests see the original
                // directory.
                field.SetValue(null, oldPath);
            }
        }
    }
}
