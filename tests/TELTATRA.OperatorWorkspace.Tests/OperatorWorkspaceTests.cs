/*
 * These tests cover the operator workspace's shared singletons: AppManager's pending-change check
 * over view models, the three managers mapping dispatcher DTOs to models and back, and the
 * persisted app settings. The manager test wires one FakeClient into every manager. It must fill
 * the schedule and role caches before reading connections so that the ids resolve to names. It
 * then flips the client into a failure mode to see how results and exceptions surface. Because the
 * managers and settings are process-wide, the tests sit in one class and restore the dirty flags
 * they set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.Dispatcher.Contracts.NotificationSettings;
using TELTATRA.OperatorWorkspace.Helpers;
using TELTATRA.OperatorWorkspace.NotificationSettingService;
using TELTATRA.OperatorWorkspace.Properties;
using TELTATRA.OperatorWorkspace.Services;
using TELTATRA.OperatorWorkspace.ViewModels;
using Xunit;

namespace TELTATRA.OperatorWorkspace.Tests
{
    // One class, so the tests that share the singletons (AppManager, managers, settings) run one after another.
    public class OperatorWorkspaceTests
    {
        [Fact]
        public void Pending_changes_of_any_screen_are_reported_on_close()
        {
            // Creating the view models is all the test does to make AppManager.Default see their
            // IsDirty flags. As the asserts show, one dirty screen is enough for HasPendingChanges
            // to return true.
            var connections = new ConnectionsViewModel();
            var roles = new RoleViewModel();
            Assert.False(AppManager.Default.HasPendingChanges());

            connections.IsDirty = true;
            Assert.True(AppManager.Default.HasPendingChanges());

            connections.IsDirty = false;
            roles.IsDirty = true;
            Assert.True(AppManager.Default.HasPendingChanges());
            // This flag is reset so the shared AppManager reports no pending changes to later
            // tests.
            roles.IsDirty = false;
        }

        [Fact]
        public async Task Managers_map_dispatcher_dtos_to_models_and_back()
        {
            Guid ops = Guid.NewGuid(), eng = Guid.NewGuid(), nights = Guid.NewGuid(), label = Guid.NewGuid(), pager = Guid.NewGuid();
            var service = new FakeService();
            service.Roles.Add(new RoleDto { Id = ops, Name = "Ops" });
            service.Roles.Add(new RoleDto { Id = eng, Name = "Eng" });
            service.Schedules.Add(new ScheduleDto { Id = nights, Name = "Nights" });
            var dto = new GeneralConnectionDto { Id = pager, Name = "Pager", Type = "Email", Schedule = nights, ConnectionString = "smtp", Version = 3 };
            dto.Roles.Add(ops);
            dto.Labels.Add(label);
            service.Connections.Add(dto);
            var client = new FakeClient(service);
            // The chained assignment gives all three singleton managers the same fake client, and
            // they keep it after this test ends.
            SchedulesManager.Default.Client = RolesManager.Default.Client = ConnectionsManager.Default.Client = client;

            // The schedule and role caches are filled first. The connection models look up
            // ScheduleName and RolesAsString from these caches, so reading connections before this
            // point would leave the names unresolved.
            await SchedulesManager.Default.UpdateCache();
            await RolesManager.Default.UpdateCache();
            // Single() fails unless exactly one connection comes back, which matches the one DTO
            // in the fake service.
            var connection = (await new CopyHelper().CopyAsync(await ConnectionsManager.Default.GetAll(false))).Single();
            Assert.Equal("Nights", connection.ScheduleName);
            // The schedule id resolves to "Nights" and the single role id [ops] resolves to "Ops".
            Assert.Equal("Ops", connection.RolesAsString);

            connection.Name = "Pager 2";
            connection.Roles.Add(eng);
            Assert.True((await ConnectionsManager.Default.UpdateConnection(connection)).Succeeded);
            var sent = service.Updated;
            // Every scalar field travels back unchanged except the edited name. The id stays pager
            // and the Version stays 3, even though only the name and roles were edited.
            Assert.Equal(new object[] { pager, "Pager 2", "Email", nights, "smtp", 3 }, new object[] { sent.Id, sent.Name, sent.Type, sent.Schedule, sent.ConnectionString, sent.Version });
            // The role list keeps its order: the original ops first, then the added eng.
            Assert.Equal(new[] { ops, eng }, sent.Roles);
            // The label id is never touched through the model, yet it must survive the round trip.
            Assert.Equal(new[] { label }, sent.Labels);

            var tactic = new BasicTactic(new BasicTacticDto { Name = "T", CalloutList = { new CalloutDto { ConnectionId = pager, Retries = 2 } } });
            // UpdateDependantProperties fills each callout's Name and ScheduleName from its
            // ConnectionId. Here pager yields "Pager", the name the service listed, not the edited
            // "Pager 2", while Retries stays 2.
            tactic.UpdateDependantProperties();
            var callout = tactic.CalloutList.Single();
            Assert.Equal(new object[] { "Pager", "Nights", 2 }, new object[] { callout.Name, callout.ScheduleName, callout.Retries });

            // From here on the client refuses every call without reaching the service.
            // UpdateConnection passes the message through as Error, but RolesManager.GetAll turns
            // the failed result into an InvalidOperationException.
            client.Failure = "Dispatcher was not found";
            Assert.Equal("Dispatcher was not found", (await ConnectionsManager.Default.UpdateConnection(connection)).Error);
            await Assert.ThrowsAsync<InvalidOperationException>(() => RolesManager.Default.GetAll(false));
        }

        [Fact]
        public void Settings_store_keeps_host_port_theme_and_language()
        {
            // Mono keeps user.config under XDG_DATA_HOME: a private folder for this run
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ow-" + Guid.NewGuid().ToString("N")));
            OperatorWorkspaceAppSettings.NavigationEndpoint = "nav-host";
            OperatorWorkspaceAppSettings.NavigationPort = 4321;
            OperatorWorkspaceAppSettings.UpdateDarkTheme(true);
            OperatorWorkspaceAppSettings.SaveLanguage("de");

            // Reload drops the in-memory values and rereads the stored ones, so the asserts below
            // prove the four settings were persisted, not just cached.
            Settings.Default.Reload();

            Assert.Equal("nav-host", OperatorWorkspaceAppSettings.NavigationEndpoint);
            Assert.Equal(4321, OperatorWorkspaceAppSettings.NavigationPort);
            Assert.True(OperatorWorkspaceAppSettings.IsDarkTheme);
            Assert.Equal("de", OperatorWorkspaceAppSettings.GetLanguage());
        }

        /// <summary>
        /// FakeClient returns a failed GenericResult carrying Failure whenever Failure is set, and
        /// never calls the service then. Otherwise it awaits the call on the fake service and wraps
        /// the result as a success.
        /// </summary>
        class FakeClient : NotificationSettingClient
        {
            private readonly INotificationSettingService _service;
            public FakeClient(INotificationSettingService service) { _service = service; }
            public string Failure { get; set; }

            public override async Task<GenericResult<T>> InvokeAsync<T>(Func<INotificationSettingService, Task<T>> method) =>
                Failure != null ? new GenericResult<T>(false, Failure) : new GenericResult<T>(await method(_service));
        }

        /// <summary>
        /// FakeService returns its own list instances, so entries the test adds are exactly what
        /// the managers read. It records the last connection passed to UpdateConnectionInfo in
        /// Updated. Every other member throws NotSupportedException, so any unexpected call fails
        /// the test.
        /// </summary>
        class FakeService : INotificationSettingService
        {
            public List<GeneralConnectionDto> Connections { get; } = new List<GeneralConnectionDto>();
            public List<RoleDto> Roles { get; } = new List<RoleDto>();
            public List<ScheduleDto> Schedules { get; } = new List<ScheduleDto>();
            public GeneralConnectionDto Updated { get; private set; }

            public Task<List<GeneralConnectionDto>> GetAllGeneralConnections() => Task.FromResult(Connections);
            public Task<List<RoleDto>> GetAllRoles() => Task.FromResult(Roles);
            public Task<List<ScheduleDto>> GetAllSchedule() => Task.FromResult(Schedules);
            public Task<GenericResult> UpdateConnectionInfo(GeneralConnectionDto connection)
            {
                Updated = connection;
                return Task.FromResult(new GenericResult(true));
            }

            public Task<List<BasicTacticDto>> GetAllBasicTactics() => throw new NotSupportedException();
            public Task<List<KeyName>> GetBasicTacticNames() => throw new NotSupportedException();
            public Task<BasicTacticDto> GetBasicTactic(RequestParameter<Guid> id) => throw new NotSupportedException();
            public Task<GenericResult> UpdateBasicTactic(BasicTacticDto basicTactic) => throw new NotSupportedException();
            public Task<GenericResult> AddBasicTactic(BasicTacticDto basicTactic) => throw new NotSupportedException();
            public Task<GenericResult> RemoveBasicTactic(RequestParameter<Guid> basicTacticId) => throw new NotSupportedException();
            public Task<GenericResult> AddConnectionInfo(GeneralConnectionDto connection) => throw new NotSupportedException();
            public Task<GenericResult> RemoveConnectionInfo(RequestParameter<Guid> connectionId) => throw new NotSupportedException();
        }
    }
}
