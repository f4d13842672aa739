/*
 * Runs as a hosted background service that keeps one alarm subscription per configured navigation
 * gRPC host and a cache of dispatcher endpoints. Starting launches a retrying read of the default
 * configuration. Each successful read starts subscriptions for hosts that are new and disposes
 * those no longer listed, and a configuration change event restarts that read. A dispatcher
 * endpoint is found by asking a short-lived navigation endpoint for its module list and taking the
 * "Dispatcher" entry. Three async locks serialize start and stop, the endpoint cache and
 * subscription changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using TELTATRA.BusinessCore; 
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ContractsCore.Services;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;
using TELTATRA.ControlCenter.WPF.Helpers;
using TELTATRA.Dispatcher.Contracts.DispatcherConfiguration;
using TELTATRA.Dispatcher.Contracts.Dashboard;
using TELTATRA.Extensions;

namespace TELTATRA.ControlCenter.WPF.AlarmSubscription
{
    /// <summary>
    /// The <see cref="DispatcherManager"/> does one job and it does it well, it
    /// manages the connection to every dispatchers that ControlCenter is supposed to
    /// be connected with.
    /// </summary>
    public class DispatcherManager : BackgroundService
    {
        #region Fields

        /// <summary>
        /// Static, so it is shared by every instance and readable from the static IsConnected;
        /// keyed by NavigationGrpcHost.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Subscription> Subscriptions = new();

        /// <summary>
        /// Read by StartFetchConfiguration, GetDispatcherEndpoint and UpdateSubscriptions; while
        /// false they start no fetch, create no endpoint and change no subscription.
        /// </summary>
        private readonly Concurrent<bool> _isStarted = new(false);
        /// <summary>
        /// Guards _dispatcherEndpoints so that two lookups for the same host cannot both build and
        /// cache an endpoint.
        /// </summary>
        private readonly IAsyncLock _endpointsLock;
        /// <summary>
        /// Guards the add, remove and clear passes over Subscriptions.
        /// </summary>
        private readonly IAsyncLock _subscriptionsLock;
        /// <summary>
        /// Serializes ExecuteAsync against StopAsync.
        /// </summary>
        private readonly IAsyncLock _lock;
        private readonly IAsyncLockFactory _lockFactory = new AsyncLockFactory();
        private readonly ILogger _logger;
        private readonly ICertificateManager _certificateManager;
        private readonly INavigationInvoker<INavigationMapService> _navigationInvoker;
        private readonly IAppSettings _appSettings;
        /// <summary>
        /// Its ModelChanged event drives refetching; GetSystemCultureCode also reads its default
        /// configuration.
        /// </summary>
        private readonly Concurrent<ConfigurationRepository> _configurationRepository = new(new());
        /// <summary>
        /// Replaced each time fetching restarts; cancelling it ends the current retry run.
        /// </summary>
        private readonly Concurrent<CancellationTokenSource> _fetchConfigurationTokenSource = new(new CancellationTokenSource());
        private readonly Concurrent<ActionRetry?> _fetchConfigurationRetry = new(null);
        /// <summary>
        /// Dispatcher endpoints keyed by NavigationGrpcHost; entries are disposed when removed or
        /// on stop.
        /// </summary>
        private readonly ConcurrentDictionary<string, Endpoint> _dispatcherEndpoints = new();

        #endregion Fields

        #region Constructors

        public DispatcherManager(IAppSettings appSettings, ILogger logger, ICertificateManager certificateManager, INavigationInvoker<INavigationMapService> navigationInvoker)
        {
            _endpointsLock = _lockFactory.Create();
            _subscriptionsLock = _lockFactory.Create();
            _lock = _lockFactory.Create();

            _appSettings = appSettings;
            _logger = logger;
            _certificateManager = certificateManager;
            _navigationInvoker = navigationInvoker;
            // Hooked before start; changes that arrive while stopped reach
            // StartFetchConfiguration, which then leaves everything as it is.
            _configurationRepository.Value.ModelChanged += HandleConfigurationsChanged;
        }

        #endregion Constructors

        #region Public & Override Methods

        /// <summary>
        /// Only sets the started flag and launches the retrying fetch under _lock; the fetch then
        /// runs on its own token, not on stoppingToken.
        /// </summary>
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            await _lock.ExecuteAsync(
                () =>
                {
                    if (!_isStarted.TryUpdate(_ => true))
                    {
                        return;
                    }

                    StartFetchConfiguration();
                },
                stoppingToken);
        }

        /// <summary>
        /// Order matters: clearing the flag first makes GetDispatcherEndpoint and
        /// UpdateSubscriptions back off, then fetching is cancelled, then subscriptions and finally
        /// endpoints are disposed. CancellationToken.None lets this run to the end even when the
        /// host's token has fired.
        /// </summary>
        public override async Task StopAsync(CancellationToken cancellationToken)
        {
            await _lock.ExecuteAsync(
                async () =>
                {
                    _isStarted.TryUpdate(_ => false);
                    _fetchConfigurationTokenSource.Value.Cancel();
                    await StopSubscriptions();
                    await DisposeEndpoints();
                }, 
                CancellationToken.None);
        }

        /// <summary>
        /// Builds a one-off endpoint from the given module information and disposes it when the
        /// call returns; it never enters the cache.
        /// </summary>
        public async Task<GenericResult<GenericResult<string>>> GetLogDatabaseConnectionString(ModuleInformation dispatcherModuleInformation, string? navigationKey = null)
        {
            using var dispatcherEndpoint = new Endpoint(dispatcherModuleInformation, _lockFactory, _appSettings, _certificateManager, _logger, _navigationInvoker);
            return await GetLogDatabaseConnectionString(navigationKey, dispatcherEndpoint);
        }

        /// <summary>
        /// Asks for an uncached endpoint, but GetDispatcherEndpoint still returns a cached one when
        /// the host is already present, hence the check in finally.
        /// </summary>
        public async Task<GenericResult<string>> GetLogDatabaseConnectionString(ConfigurationItemEdit model)
        {
            var dispatcherEndpoint = await GetDispatcherEndpoint(model, false);

            try
            {
                // Unwrap turns the nested result into a GenericResult<string>; a failed endpoint
                // lookup is passed on as the failure.
                return dispatcherEndpoint.Succeeded ?
                    (await GetLogDatabaseConnectionString(model.NavigationGrpcHost, dispatcherEndpoint.Result)).Unwrap() :
                    new GenericResult<string>(dispatcherEndpoint);
            }
            finally
            {
                // Disposes only an endpoint that was built for this call; disposing a cached one
                // would leave a dead endpoint in _dispatcherEndpoints.
                if (dispatcherEndpoint.Succeeded && !_dispatcherEndpoints.Values.Contains(dispatcherEndpoint.Result))
                {
                    dispatcherEndpoint.Result?.Dispose();
                }
            }
        }

        public async Task<GenericResult<GenericResult<string>>> GetLogDatabaseConnectionString(string? navigationKey, Endpoint dispatcherEndpoint)
        {
            // The navigation key goes to the port-mismatch handler, while the log configuration
            // service is called through the dispatcher endpoint.
            var endpointInvoker = new EndpointInvoker<ILogConfiguration>(new DispatcherPortMismatch(navigationKey), _logger);
            return await endpointInvoker.TryInvokeAsync(logConfiguration => logConfiguration.GetLogConnectionString(), dispatcherEndpoint);
        }

        /// <summary>
        /// Does nothing when the host is not cached.
        /// </summary>
        public void InvalidateEndpointCache(string navigationGrpcHost)
        {
            if (_dispatcherEndpoints.TryRemove(navigationGrpcHost, out var endpoint))
            {
                endpoint?.Dispose();
            }
        }

        /// <summary>
        /// Always drops the cached endpoint for the host. The subscription is disposed, and the
        /// configuration reread, only when one existed. With shouldRestart true, FetchConfiguration
        /// runs once, outside the retry schedule, and rebuilds the subscription if the host is
        /// still configured and the manager is started.
        /// </summary>
        public async Task ManageSubscription(string navigationGrpcHost, bool shouldRestart)
        {
            InvalidateEndpointCache(navigationGrpcHost);

            if (Subscriptions.TryRemove(navigationGrpcHost, out var subscription))
            {
                subscription?.Dispose();

                if (shouldRestart)
                {
                    await FetchConfiguration();
                }
            }
        }

        /// <summary>
        /// A cache hit is returned even when the manager is stopped and even when isEndpointCached
        /// is false. The started check comes after the module lookup, so a stopped manager still
        /// queries navigation but creates nothing.
        /// </summary>
        public async Task<GenericResult<Endpoint>> GetDispatcherEndpoint(ConfigurationItemEdit configuration, bool isEndpointCached = true)
        {
            return await _endpointsLock.ExecuteAsync(async () =>
            {
                if (_dispatcherEndpoints.TryGetValue(configuration.NavigationGrpcHost, out var endpoint))
                {
                    return new GenericResult<Endpoint>(endpoint);
                }

                var dispatcherModuleInformation = await GetDispatcherModuleInformation(configuration.NavigationHost, configuration.NavigationPort);

                if (!dispatcherModuleInformation.Succeeded)
                {
                    _logger.Log(LogType.Error, dispatcherModuleInformation.Error);
                    return new GenericResult<Endpoint>(dispatcherModuleInformation);
                }

                if (!_isStarted.Value)
                {
                    return new GenericResult<Endpoint>(false, "DispatcherManager is stopped");
                }

                endpoint = new Endpoint(dispatcherModuleInformation.Result, _lockFactory, _appSettings, _certificateManager, _logger, _navigationInvoker);

                if (isEndpointCached)
                {
                    // TryAdd cannot collide here because every insertion happens under
                    // _endpointsLock after the lookup above missed.
                    _dispatcherEndpoints.TryAdd(configuration.NavigationGrpcHost, endpoint);
                }

                return new GenericResult<Endpoint>(endpoint);
            });
        }

        /// <summary>
        /// Returns the first module whose Type matches "Dispatcher" exactly (ordinal,
        /// case-sensitive). A null module list is reported the same as a missing dispatcher.
        /// </summary>
        public async Task<GenericResult<ModuleInformation>> GetDispatcherModuleInformation(string navigationMachineName, int port)
        {
            var navigationModules = await GetNavigationModules(navigationMachineName, port);

            if (!navigationModules.Succeeded)
            {
                return new GenericResult<ModuleInformation>(false, $"Unable to get Dispatcher module information from '{navigationMachineName}:{port}', {navigationModules.Error}");
            }

            var dispatcherInformation = navigationModules.Result?.FirstOrDefault(m => m.Type.Equals("Dispatcher"));

            return dispatcherInformation is not null ?
                new GenericResult<ModuleInformation>(dispatcherInformation) :
                new GenericResult<ModuleInformation>(false, $"Dispatcher was not found in navigation '{navigationMachineName}:{port}'");
        }

        public async Task<GenericResult<List<ModuleInformation>>> GetNavigationModules(string navigationMachineName, int port)
        {   
            // A fresh navigation endpoint per call, disposed when the method returns.
            using var navigationEndpoint = GetNavigationEndpoint(navigationMachineName, port);

            var endpointInvoker = new EndpointInvoker<INavigationMapService>(new NoActionPortMismatch(), _logger);
            return await endpointInvoker.TryInvokeAsync(s => s.GetAllModulesInformation(), navigationEndpoint);
        }

        public async Task<GenericResult<bool>> GetDashboardLicensed(ConfigurationItemEdit model)
        {
            // Uses the same cached-or-new endpoint lookup as the log connection string.
            var dispatcherEndpoint = await GetDispatcherEndpoint(model, false);

            return dispatcherEndpoint.Succeeded ?
                await GetDashboardLicenseInfo(model.NavigationGrpcHost, dispatcherEndpoint.Result) :
                new GenericResult<bool>(dispatcherEndpoint);
        }

        private async Task<GenericResult<bool>> GetDashboardLicenseInfo(string navigationKey, Endpoint dispatcherEndpoint)
        {
            var endpointInvoker = new EndpointInvoker<IDashboardLicenseService>(new DispatcherPortMismatch(navigationKey), _logger);
            var res = await endpointInvoker.TryInvokeAsync(dashboard => dashboard.IsLicensedForDashboard(), dispatcherEndpoint);
            // Keeps the outer success and error, but takes the value from the inner result; a failed
            // call has none and counts as not licensed.
            return new GenericResult<bool>(res) { Result = res.Result?.Result ?? false };
        }

        /// <summary>
        /// Only the first configuration item's navigation host is asked. Exceptions become a failed
        /// result, and a failed repository read or an empty item list ends in the generic failure
        /// at the bottom.
        /// </summary>
        public async Task<GenericResult<string>> GetSystemCultureCode()
        {
            try
            {
                var configuration = _configurationRepository.Value.GetDefault();

                if (configuration.Succeeded)
                {
                    var configurationModel = configuration.Result.ConfigurationItems.FirstOrDefault();

                    if (configurationModel is not null)
                    {
                        using var navigationEndpoint = GetNavigationEndpoint(configurationModel.NavigationHost, configurationModel.NavigationPort);

                        var endpointInvoker = new EndpointInvoker<ISystemInfoService>(new NoActionPortMismatch(), _logger);
                        var result = await endpointInvoker.TryInvokeAsync(s => s.GetSystemCultureCode(), navigationEndpoint);

                        if (!result.Succeeded)
                        {
                            return new GenericResult<string>(result);
                        }

                        // Success and error come from the service's inner result, and so does the
                        // value.
                        return new GenericResult<string>(result.Result) { Result = result.Result.Result };
                    }
                }
            }
            catch (Exception ex)
            {
                return new GenericResult<string>(ex);
            }

            return new GenericResult<string>(false, "Unable to get navigation configuration.");
        }

        public async ValueTask<GenericResult<int?>> NotifyPortMismatchToNavigation(string navigationKey, IEndpoint endpoint)
        {
            // Reads from a new ConfigurationRepository rather than _configurationRepository and
            // matches the item on NavigationGrpcHost; any null along the chain ends up as
            // configuration being null.
            var configuration = new ConfigurationRepository().GetDefault()?.Result?.ConfigurationItems?.Where(c => c.NavigationGrpcHost == navigationKey)?.FirstOrDefault();

            if (configuration is null)
            {
                Logger.Log(LogType.Error, $"Failed to inform Navigation Module of a port mismatch for Module '{endpoint?.Information?.Type}', could not load nav configuration");
                // Fails with an empty error text and a null value; the reason is only logged.
                return new GenericResult<int?>(false, string.Empty) { Result = null };
            }

            using var navigationEndpoint = GetNavigationEndpoint(configuration.NavigationHost, configuration.NavigationPort);

            var endpointInvoker = new EndpointInvoker<INavigationMapService>(new NoActionPortMismatch(), _logger);
            var result = await endpointInvoker.TryInvokeAsync(s => s.InformPortMismatch(endpoint!.Information), navigationEndpoint);
            
            if (!result.Succeeded)
            {
                Logger.Log(LogType.Error, $"Failed to inform Navigation Module of a port mismatch for Module '{endpoint?.Information?.Type}':\n{result.Error}");
            }

            // Carries the call's outcome; the value is the inner result, or null when the call
            // failed.
            return new GenericResult<int?>(result) { Result = result.Result?.Result };
        }

        /// <summary>
        /// False when no subscription exists for the host.
        /// </summary>
        public static bool IsConnected(string navigationGrpcHost) => Subscriptions.TryGetValue(navigationGrpcHost, out var subscription) && subscription.IsConnected;

        #endregion Public & Override Methods

        #region Private Methods

        /// <summary>
        /// Navigation endpoints carry type "Navigation" and no navigation invoker; each caller owns
        /// the returned endpoint and disposes it.
        /// </summary>
        private Endpoint GetNavigationEndpoint(string navigationMachineName, int port)
        {
            var navigationInformation = new ModuleInformation
            {
                Type = "Navigation",
                MachineName = navigationMachineName,
                Port = port
            };

            return new Endpoint(navigationInformation, _lockFactory, _appSettings, _certificateManager, _logger, null);
        }

        private async Task DisposeEndpoints()
        {
            await _endpointsLock.ExecuteAsync(() =>
            {
                // Takes a snapshot before clearing, so every endpoint removed from the cache is
                // still disposed.
                var endpoints = _dispatcherEndpoints.Values.ToList();
                _dispatcherEndpoints.Clear();

                foreach (var endpoint in endpoints)
                {
                    endpoint.Dispose();
                }
            });
        }

        private void HandleConfigurationsChanged(object sender, EventArgs e)
        {
            StartFetchConfiguration();
        }

        private void StartFetchConfiguration()
        {
            // The update keeps the old source, and starts nothing, while stopped. Otherwise it
            // cancels the previous run before building a new ActionRetry and starting it on the
            // new token, so a burst of change events does not leave older fetch runs going.
            _fetchConfigurationTokenSource.TryUpdate(old =>
            {
                if (!_isStarted.Value)
                {
                    return old;
                }

                old.Cancel();
                var cancellationTokenSource = new CancellationTokenSource();
                _fetchConfigurationRetry.TryUpdate(_ => new ActionRetry(FetchConfiguration, GetRetryConfiguration(), _logger));
                _fetchConfigurationRetry.Value!.Start(cancellationTokenSource.Token);
                return cancellationTokenSource;
            });
        }

        /// <summary>
        /// The success flag is what ActionRetry receives. A successful read whose items are null
        /// changes nothing, yet still counts as success.
        /// </summary>
        private async Task<bool> FetchConfiguration()
        {
            var configurationResult = _configurationRepository.Value.GetDefault();

            if (configurationResult.Succeeded)
            {
                await UpdateSubscriptions(configurationResult.Result?.ConfigurationItems?.ToList());
            }

            return configurationResult.Succeeded;
        }

        private List<ActionRetryConfiguration> GetRetryConfiguration()
        {
            // Delays in seconds: 10, 30, 60, then 60 again.
            var totalMinutesToFail = new[] { TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60) };
            // The first two failures log warnings and the third logs an error announcing quiet
            // retries; the fourth entry sets IsLogged to false.
            var retryConfigurations = new List<ActionRetryConfiguration>
            {
                new ActionRetryConfiguration
                {
                    AttemptDelay = totalMinutesToFail[0],
                    IsLogged = true,
                    LogType = LogType.Warning,
                    FailureLogMessage = $"Unable to fetch dispatchers configuration. A retry will be done in {totalMinutesToFail[0].TotalSeconds} seconds."
                },
                new ActionRetryConfiguration
                {
                    AttemptDelay = totalMinutesToFail[1],
                    IsLogged = true,
                    LogType = LogType.Warning,
                    FailureLogMessage = $"Unable to fetch dispatchers configuration. A retry will be done in {totalMinutesToFail[1].TotalSeconds} seconds."
                },
                new ActionRetryConfiguration
                {
                    AttemptDelay = totalMinutesToFail[2],
                    IsLogged = true,
                    LogType = LogType.Error,
                    FailureLogMessage = $"Unable to fetch dispatchers configuration. Retry attempts will be made every {totalMinutesToFail[2].TotalSeconds} seconds, however no messages will be logged."
                },
                new ActionRetryConfiguration
                {
                    AttemptDelay = totalMinutesToFail[3],
                    IsLogged = false
                }
            };

            return retryConfigurations;
        }

        private async Task StopSubscriptions()
        {
            await _subscriptionsLock.ExecuteAsync(() =>
            {
                // Snapshot, clear, then dispose, the same pattern as DisposeEndpoints.
                var oldSubscriptions = Subscriptions.Values.ToList();
                Subscriptions.Clear();

                foreach (var subscription in oldSubscriptions)
                {
                    subscription.Dispose();
                }
            });
        }

        private async Task UpdateSubscriptions(List<ConfigurationItemEdit>? configurations)
        {
            // A null list leaves the existing subscriptions untouched, whereas an empty list
            // removes them all.
            if (configurations is null)
            {
                return;
            }

            await _subscriptionsLock.ExecuteAsync(
                () =>
                {
                    // Checked under _subscriptionsLock, the same lock StopSubscriptions takes
                    // after StopAsync clears the flag. Either this pass runs first and Stop then
                    // clears its additions, or it sees false and adds nothing.
                    if (!_isStarted.Value)
                    {
                        return;
                    }

                    // Adding before removing; for subscriptions on hosts A and B and a
                    // configuration listing A and C, C is started and then B is disposed.
                    AddNewConfigurations(configurations);
                    StopRemovedConfigurations(configurations);
                });
        }
        
        private void AddNewConfigurations(List<ConfigurationItemEdit> configurations)
        {
            foreach (var configuration in configurations)
            {
                // The key check avoids building a Subscription for a host already present; a host
                // listed twice gets only one subscription.
                if (!Subscriptions.ContainsKey(configuration.NavigationGrpcHost))
                {
                    var subscription = new Subscription(configuration, this);

                    // A failed TryAdd means the key appeared meanwhile, so the unstarted
                    // subscription is disposed instead of being left running.
                    if (Subscriptions.TryAdd(configuration.NavigationGrpcHost, subscription))
                    {
                        subscription.Start();
                    }
                    else
                    {
                        subscription.Dispose();
                    }
                }
            }
        }

        private void StopRemovedConfigurations(List<ConfigurationItemEdit> configurations)
        {
            // Keys are collected into a list first so the dictionary is not modified while being
            // enumerated.
            var subscriptionsToRemove = Subscriptions.Where(subscription => configurations.All(c => c.NavigationGrpcHost != subscription.Key)).Select(subscription => subscription.Key).ToList();

            foreach (var subscriptionKey in subscriptionsToRemove)
            {
                // TryRemove tolerates a key already removed elsewhere, for example by
                // ManageSubscription.
                if (Subscriptions.TryRemove(subscriptionKey, out var subscription))
                {
                    subscription?.Dispose();
                }
            }
        }

        #endregion Private Methods
    }
}
