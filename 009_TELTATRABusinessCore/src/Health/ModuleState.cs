/*
 * Keeps this process's view of each module's status, keyed by module type, and shares it with the
 * other modules of the same system. Statuses come from local Update calls and from peer queries,
 * and each one goes through AddOrUpdate, which keeps the newest entry by LastUpdateTime. When a
 * status is accepted, the change events are raised in the background. WaitSqlServer runs at
 * startup: it publishes Connecting if the database is unreachable, polls until it can connect, and
 * then publishes Online.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DataAccess;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Health
{
    public class ModuleState : IModuleState
    {
        /// <summary>
        /// The key is status.Type, so each module type keeps one entry, and a status for a type
        /// replaces only an older one.
        /// </summary>
        protected readonly ConcurrentDictionary<string, ModuleStatus> ModulesState = new();
        /// <summary>
        /// This flag guards QueryModulesStatus so that overlapping callers do not start a second
        /// round of remote queries.
        /// </summary>
        protected readonly Concurrent<bool> IsQueryingModulesStatus = new(false);
        private readonly IInvoker<IRequestStatus> _requestStatusInvoker;
        private readonly ILogger _logger;
        private readonly IDatabaseTest _databaseTest;

        public event EventHandler<EventArgs<ModuleStatus>> ModuleStatusChanged;
        public event EventHandler<EventArgs<ModuleStatus>> CurrentModuleStatusChanged;

        public ModuleInformation CurrentModule { get; private set; }

        public TimeSpan TestDatabaseDelay { get; set; } = TimeSpan.FromSeconds(5);
        
        public ModuleState(ModuleInformation currentModule, IInvoker<IRequestStatus> requestStatusInvoker, ILogger logger, IDatabaseTest databaseTest)
        {
            CurrentModule = currentModule;
            _requestStatusInvoker = requestStatusInvoker;
            _logger = logger;
            _databaseTest = databaseTest;
            // Empty handlers are attached so that Invoke in OnModuleStatusChanged never sees a
            // null event.
            ModuleStatusChanged += (_, _) => {};
            CurrentModuleStatusChanged += (_, _) => { };
        }

        /// <summary>
        /// Updates the status of the module
        /// </summary>
        /// <param name="status"></param>
        /// <param name="notify"></param>
        public async void Update(ModuleStatus status, bool notify = true)
        {
            // The status is stored locally before any broadcast, so local readers see it even when
            // notify is false.
            AddOrUpdate(status);

            if (status.Type == CurrentModule.Type)
            {
                // Restarting and Online statuses are logged.
                if (status.Status is StartupStatus.Restarting or StartupStatus.Online)
                     _logger.Log(LogType.Information, 0, (int)LogEvent.GENERALMESSAGE, $"{status.Type}'s status is {status.Status}");                                            
            }

            // With notify false, the status is stored without being sent to peers, for example a
            // status that was just received from a peer.
            if (!notify)
                return;
                        
            // and notify all modules of the update state of the current module
            await _requestStatusInvoker.TryInvokeAllAsync(client => client.UpdateModuleStatus(status), new ModuleFilter { System = CurrentModule.System, Excluded = { CurrentModule }}, true)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Wait until SQL can be reached by Module. BLOCING
        /// </summary>
        public async Task WaitSqlServer()
        {
            // Runs once at startup and does not return until the database answers.
            _logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE, $"Testing SQL Server connection");

            // check db connection.
            var dbTest = await _databaseTest.TestConnection();
            if (!dbTest.Succeeded)
            {
                _logger.Log(LogType.Information, 0, (int)LogEvent.GENERALMESSAGE, $"SQL Server connection is NOT successful, Module will try to test again...\n{dbTest.Error}");

                // now wait until service is available.
                // notify module that is trying to see if the database is accessible
                Update(new ModuleStatus(CurrentModule, StartupStatus.Connecting));

                // Control stays here until a test succeeds. Online is then published whether or
                // not the first test failed.
                await WaitSqlServerToBeAvailable();
            }
            else
            {
                _logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE, $"Module is able to connect and fetch information from SQL service.");
            }

            Update(new ModuleStatus(CurrentModule, StartupStatus.Online));
        }

        public async Task<List<ModuleStatus>> GetAllModulesStatus(bool update = true)
        {
            // With update false, the cached snapshot is returned right away, with no remote calls.
            if(update)
                await UpdateModulesStatus();

            // The list is a snapshot, so later changes to the dictionary do not affect it.
            return ModulesState.Select(module => module.Value).ToList();
        }

        private async Task UpdateModulesStatus()
        {
            // WhenAny caps the wait at 30 seconds. A slower query keeps running in the background
            // and still merges its results when they arrive.
            var tasks = new[] { QueryModulesStatus(), Task.Delay(TimeSpan.FromSeconds(30))};
            await Task.WhenAny(tasks);
        }

        private async Task QueryModulesStatus()
        {
            // The query runs only when TryUpdate reports success. Otherwise the method returns at
            // once without querying.
            var value = IsQueryingModulesStatus.TryUpdate(_ => true);
            if (!value)
                return;

            var response = await _requestStatusInvoker.TryInvokeAllAsync(client => client.GetModuleStatus(),
                new ModuleFilter {System = CurrentModule.System, Excluded = {CurrentModule}}, true);

            // The flag is reset before the results are merged, so a new query can start while this
            // one is still applying its results.
            IsQueryingModulesStatus.TryUpdate(_ => false);
            if (!response.Succeeded)
                _logger.Log(LogType.Debug, 0, $"Unable to query all Modules status: {response.Error}");

            // Every status returned is merged through AddOrUpdate, so an answer from a peer
            // replaces an entry only when it is newer.
            foreach(var state in response.Result)
                AddOrUpdate(state);
        }	
        
        private async Task WaitSqlServerToBeAvailable()
        {
            GenericResult result;
            do
            {
                // The delay comes before each test, and the loop has no attempt limit. With the
                // default of 5 seconds, the first retry happens 5 seconds after the initial
                // failure.
                await Task.Delay(this.TestDatabaseDelay);
                result = await _databaseTest.TestConnection();
            } while (!result.Succeeded);
        }

        public void AddOrUpdate(ModuleStatus status)
        {
            // When the timestamps are equal, the stored value wins. Example: stored 10:00 and
            // incoming 09:59 keeps 10:00, and the returned reference is not status.
            var value = ModulesState.AddOrUpdate(status.Type, status, (_, oldValue)
                => oldValue.LastUpdateTime >= status.LastUpdateTime ? oldValue : status);

            // The reference check is true both when the type is new and when the incoming status
            // is newer, and only then are the events raised.
            if (ReferenceEquals(value, status)) // if its a new ModuleInformation for this module update.
            {
                _logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE, $"Module has new status: {status}");
                // Handlers run on a background task, so a slow subscriber does not block the
                // caller that updated the state.
                Extensions.Run.Background(() => OnModuleStatusChanged(status));
            }
        }

        private void OnModuleStatusChanged(ModuleStatus status)
        {
            // The events pass null as the sender, and the current-module event follows the general
            // one only for this module's own type.
            ModuleStatusChanged.Invoke(null, new EventArgs<ModuleStatus>(status));
            if (status.Type == CurrentModule.Type)
                CurrentModuleStatusChanged.Invoke(null, new EventArgs<ModuleStatus>(status));
        }

        public ModuleStatus GetOrAdd(ModuleStatus status)
        {
            // Unlike AddOrUpdate, this returns any existing entry without comparing timestamps and
            // raises no events.
            return ModulesState.GetOrAdd(status.Type, status);
        }
    }
}
