/*
 * Exercises DashboardsViewModel against a fresh LiteDB file that TempDatabase installs for each
 * test, with one system saved first through ConfigurationRepository. The first test adds a
 * dashboard and then a widget through the view model's commands, reads the result back through
 * DashboardRepository and checks that both took the saved system and that duplicate or empty names
 * are refused. The second test gives the view model a DispatcherManager that reaches no Dispatcher
 * and checks that RefreshWidgets then leaves the widget untouched and reports the unlicensed
 * system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.Dashboard;
using TELTATRA.ControlCenter.WPF.Dashboard.Infastructure;
using TELTATRA.ControlCenter.WPF.Dashboard.Widgets.AlarmFloods;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using Xunit;

namespace TELTATRA.ControlCenter.Tests
{
    /// <summary>
    /// The default dashboard (DashboardMigration) cannot be built under Mono, whose lack of WPF
    /// stops its widgets' view types from loading; these use a widget whose type names load.
    /// </summary>
    public class DashboardTests
    {
        /// <summary>
        /// Minimal IAppSettings: not secure, no configuration, and TryGetValue hands back the
        /// caller's default for every key.
        /// </summary>
        private class Settings : IAppSettings
        {
            public bool IsSecure => false;
            public IConfiguration Configuration => null;
            public T TryGetValue<T>(string key, T defaultValue) => defaultValue;
        }

        /// <summary>
        /// Stores a configuration holding one system with the given name; the tests below expect
        /// new dashboards and their widgets to pick that system up.
        /// </summary>
        private static void SaveSystem(string name) =>
            new ConfigurationRepository().Save(new ConfigurationEdit { ConfigurationItems = { new ConfigurationItemEdit { Name = name, NavigationHost = "localhost", NavigationPort = 4020, LogConnectionString = "Server=localhost;Database=Log" } } });

        [Fact]
        public void DashboardsAreNamedOnceAndTheirWidgetsCarryTheirSystem()
        {
            // Disposed when the test ends, which swaps the provider to an empty in-memory database
            // before the temp folder is deleted.
            using var db = new TempDatabase();
            SaveSystem("plant");
            var dashboards = new DashboardsViewModel { NewDashboardName = "Shift" };
            dashboards.AddDashboardCommand.Execute(null);
            dashboards.SelectedWidgetType = new AlarmFloodsViewModel();
            dashboards.AddWidgetCommand.Execute(null);

            // Blocks on the asynchronous GetAll; Single also proves the two commands stored
            // exactly one dashboard.
            var stored = new DashboardRepository().GetAll().Result.Single();
            Assert.Equal(("Shift", "plant"), (stored.Title, stored.SelectedSystem));
            Assert.Equal("plant", Assert.IsType<AlarmFloodsViewModel>(stored.Widgets.Single()).Configuration.SystemName);
            // " shift " differs from the stored "Shift" only in spaces and case, and is still
            // refused as a duplicate.
            Assert.False(dashboards.CheckDashboardName(" shift ").Valid);
            Assert.False(dashboards.CheckDashboardName("").Valid);
        }

        [Fact]
        public async Task UnlicensedSystemQueriesNothing()
        {
            using var db = new TempDatabase();
            SaveSystem("plant");
            // The widget is bound to the saved system, so only the licence check can stop its
            // query.
            var widget = new AlarmFloodsViewModel { Configuration = { SystemName = "plant" } };
            // No Dispatcher answers here, so the licence is not given.
            var dashboards = new DashboardsViewModel { DispatcherManager = new DispatcherManager(new Settings(), new RuntimeLogger(), null, null) };

            await dashboards.RefreshWidgets(new List<WidgetBase> { widget });

            // An unchanged LastRefresh shows the widget never ran its query.
            Assert.Equal(default(DateTime), widget.LastRefresh);
            Assert.Contains("plant", dashboards.LicenceMessage);
        }
    }
}
