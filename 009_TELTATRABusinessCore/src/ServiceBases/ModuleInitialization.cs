/*
 * Runs a module as a background service. It binds a gRPC server to the first free port it can use,
 * registers the module's services, and reports them to the navigation module. It then waits for
 * SQL Server, the subclass's independent logic and any required modules. Last, it checks the
 * license, starting the runtime when the license is valid and re-checking it on a randomized
 * timer. Subclasses supply the services, data portal, license and runtime start/stop through the
 * abstract members, and startup failures go through StopExecution, which records the status and
 * stops the host.
 */
using System.Diagnostics;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Timers;
using Csla.Core;
using Grpc.AspNetCore.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Server.Kestrel.Https;
using Microsoft.Extensions.DependencyInjection;
using ProtoBuf.Grpc.Server;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Factories;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interceptors;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ContractsCore.DTOs;
using TELTATRA.ContractsCore.Interceptors;
using TELTATRA.Extensions;
using System.IO.Compression;
using TELTATRA.BusinessCore.EventArguments;
using TELTATRA.BusinessCore.Licensing;
using TELTATRA.BusinessCore.Licensing.LicenseInfoProvider;
using TELTATRA.BusinessCore.Licensing.SourceInfoManager;
using TELTATRA.BusinessCore.Exceptions;
using StringResources = TELTATRA.StringResourceCore.Resources.StringResources;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using TELTATRA.BusinessCore.DataAccess;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.ServiceBases;

/// <summary>
/// This is the base class for modules that host Windows services (currently all). The intent
/// of this class is to provide portions of the startup that can be consolidated across all
/// services we build. This should make maintenance easier.
/// </summary>
public abstract class ModuleInitialization : BackgroundService
{
    /// <summary>
    /// Counts consecutive failed license checks. Failures 1 to 3 raise it from 0 to 3 and schedule
    /// a short retry; the fourth failure sees 3 &gt; 2 and stops the runtime. It is reset to 0 only
    /// by a valid check.
    /// </summary>
    private int _flag;
    /// <summary>
    /// Supplies the 1–119 second jitter added to every license timer interval.
    /// </summary>
    private readonly Random _random;
    /// <summary>
    /// A new timer is created on every license check; StopTimer sets this to null before the
    /// replacement is assigned.
    /// </summary>
    private System.Timers.Timer? _licenseTimer;
    /// <summary>
    /// This flag and the next one make the violation and missing-license errors log once per
    /// episode; each resets when its condition clears.
    /// </summary>
    private bool _licenseViolationLogged;
    private bool _licenseMissingLogged;
    /// <summary>
    /// The whole-day count last reported by the demo-expiring warning. Starting at -1 makes the
    /// first check with a non-negative count log it; later checks log again only when the day count
    /// changes.
    /// </summary>
    private int _demoDaysRemaining = -1;
    /// <summary>
    /// Keeps the daily license re-checks from calling StartRuntime again while the runtime is
    /// already running; it is cleared only when StopRuntime completes without throwing.
    /// </summary>
    private bool _runtimeAlreadyStarted;

    /// <summary>
    /// Completed by HandleModuleStatusChanged once the required modules are ready. TrySetResult
    /// makes later status events harmless.
    /// </summary>
    protected readonly TaskCompletionSource<bool> RequiredModulesCompletion = new();

    /// <summary>
    /// Set in ExecuteAsync; the navigation retry delays observe it.
    /// </summary>
    protected CancellationToken StoppingToken;
    protected readonly IHost Host;
    protected readonly ILogger Logger;
    protected readonly IAppSettings AppSettings;
    protected readonly IPortFinder PortFinder;
    protected readonly INavigationInvoker<INavigationMapService> NavigationMapInvoker;
    protected readonly IServiceEndpointCache ServiceEndpointCache;
    protected readonly ModuleInformation CurrentModule;
    protected readonly ServiceInterceptor ServiceInterceptor;
    protected readonly IModuleState ModuleState;
    protected readonly ICertificateManager CertificateManager;

    /// <summary>
    /// Logged with event ID 901 around runtime start and stop; subclasses may override the text.
    /// </summary>
    protected virtual string RuntimeStartingMessage { get; } = "Starting Runtime...";
    protected virtual string RuntimeStartedMessage { get; } = "Runtime Started.";
    protected virtual string RuntimeStoppingMessage { get; } = "Stopping Runtime...";
    protected virtual string RuntimeStoppedMessage { get; } = "Runtime Stopped.";

    /// <summary>
    /// A module counts as required if its group type is listed here or its type is listed in
    /// RequiredModule. With both empty, nothing is waited for.
    /// </summary>
    protected virtual IReadOnlyCollection<ModuleGroupType> RequiredModules { get; } = Array.Empty<ModuleGroupType>();
    protected virtual IReadOnlyCollection<string> RequiredModule { get; } = Array.Empty<string>();
    /// <summary>
    /// Assigned in BuildApplication on every port attempt, so it holds the most recent builder's
    /// collection.
    /// </summary>
    protected IServiceCollection ServiceCollection = null!;

    protected ModuleInitialization(
        ModuleInformation moduleInformation,
        ServiceInterceptor serviceInterceptor,
        IModuleState moduleState,
        ICertificateManager certificateManager,
        ILogger logger,
        IAppSettings appSettings,
        IPortFinder portFinder,
        INavigationInvoker<INavigationMapService> navigationMapInvoker,
        IServiceEndpointCache serviceEndpointCache,
        IHost host)
    {
        CurrentModule = moduleInformation;
        ServiceInterceptor = serviceInterceptor;
        ModuleState = moduleState;
        CertificateManager = certificateManager;
        Host = host;
        Logger = logger;
        AppSettings = appSettings;
        PortFinder = portFinder;
        NavigationMapInvoker = navigationMapInvoker;
        ServiceEndpointCache = serviceEndpointCache;

        // Creating an event log source needs rights to write the Windows event log registry, so
        // this constructor can throw when the service account lacks them.
        var eventLogSource = AppSettings.TryGetValue("LogSource", "TELTATRA Module");
        var eventLogName = AppSettings.TryGetValue("LogName", "TELTATRA");
        // Seeded with the source name's length, so a given source name always yields the same
        // jitter sequence.
        _random = new Random(eventLogSource.Length);
        _runtimeAlreadyStarted = false;

        if (!EventLog.SourceExists(eventLogSource))
        {
            EventLog.CreateEventSource(eventLogSource, eventLogName);
        }
    }

    /// <summary>
    /// The token is stored before the server starts so the navigation retry loop can stop on
    /// shutdown.
    /// </summary>
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        StoppingToken = stoppingToken;
        await StartServer(stoppingToken);
    }

    /// <summary>
    /// Runtime stop runs first with an empty reason, which blocks incoming requests; base.StopAsync
    /// then cancels the token that ends WaitForShutdownAsync.
    /// </summary>
    public override async Task StopAsync(CancellationToken cancellationToken)
    {
        await OnStopRuntime(string.Empty);
        await base.StopAsync(cancellationToken);
    }

    protected virtual async ValueTask StartServer(CancellationToken stoppingToken)
    {
        GenericResult<WebApplication>? appResult = null;
        var ports = PortFinder.GetModulePorts();

        // Fails when the finder reported an error or returned an empty list, since there is
        // nothing to try.
        if (!ports.Succeeded || !ports.Result.Any())
        {
            var message = "Unable to start, there was an error finding available ports or no available port was found withing the configured range in json settings file. Stopping...";
            Logger.Log(LogType.Error, message);
            StopExecution(message);
            return;
        }

        try
        {
            // Ports are tried in the order returned and the first success wins. A failed attempt
            // has already disposed its app, but exceptions that StartHosting rethrows end the loop
            // without trying further ports.
            foreach (var port in ports.Result)
            {
                Logger.Log(LogType.Information, $"Trying to listen on port {port}");
                appResult = await StartHosting(port, stoppingToken);
                if (appResult.Succeeded)
                    break;

                Logger.Log(LogType.Information, $"Unable to start listening on port {port}: {appResult.Error}");
            }

            // This pattern covers both a null result and a failed one.
            if (appResult is not { Succeeded: true })
            {
                var message = $"Unable to start, stopping. Error details: {appResult?.Error}";
                Logger.Log(LogType.Error, message);
                ModuleState.Update(new ModuleStatus(ModuleState.CurrentModule, StartupStatus.ProblemFound, appResult?.Error ?? string.Empty, true));
                StopExecution(message);
                return;
            }

            // Runs only after hosting has started and navigation has accepted the registration, so
            // subclasses get the final provider.
            CreateHostDependencies(appResult.Result.Services);
            // This awaits the SQL Server wait, required modules and first license check, so
            // shutdown waiting begins only after it returns.
            await StartWin911Module();

            await appResult.Result.WaitForShutdownAsync(stoppingToken);
        }
        catch (TaskCanceledException)
        {
            // Ignore Cancellation
        }
        catch (Exception ex)
        {
            // A security configuration exception from StartHosting ends here, marking the module
            // as crashed.
            Logger.LogException(ex, message: "Stopping, please fix error and start service again.");
            ModuleState.Update(new ModuleStatus(ModuleState.CurrentModule, StartupStatus.ServiceCrashed, ex.Message, true));
            StopExecution(ex.Message);
        }
        finally
        {
            Logger.Log(LogType.Information, "Disposing Kestrel Server.");
            // WebApplication implements IAsyncDisposable, so the first branch is the one taken.
            if (appResult?.Result is IAsyncDisposable appWithAsyncDisposable)
            {
                await appWithAsyncDisposable.DisposeAsync();
            }
            else if (appResult?.Result is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }

    protected virtual async ValueTask<GenericResult<WebApplication>> StartHosting(
        int port,
        CancellationToken cancellationToken)
    {
        WebApplication? app = null;
        try
        {
            app = await BuildApplication(port);
            var services = new List<string>();

            // Routing must come before endpoint mapping for gRPC routes to resolve.
            app.UseHttpsRedirection();
            app.UseRouting();
            app.UseEndpoints(builder =>
            {
                // The data portal is mapped first but is not added to the reported service list;
                // only the contract names of the two gRPC groups are reported.
                GetDataPortal().RegisterService(builder);

                // Register the high priority Grpc services
                var grpcServices = GetHighPriorityGrpcServicesData();
                foreach (var swc in grpcServices)
                {
                    swc.RegisterService(builder);
                    services.Add(swc.ContractName);
                }

                // Register the other Grpc services
                grpcServices = GetGrpcServicesData();
                foreach (var swc in grpcServices)
                {
                    swc.RegisterService(builder);
                    services.Add(swc.ContractName);
                }
            });

            // Started before navigation is told about the port, so peers that read the
            // registration can call it at once.
            await app.StartAsync(cancellationToken);

            // Get information for this module to send to the Navigation module
            CurrentModule.MachineName = AppSettings.TryGetValue("ModuleMachineName", Environment.MachineName);
            CurrentModule.Port = port;
            CurrentModule.Services = new MobileList<string>(services);
            // GetExecutingAssembly returns the assembly containing this base class, so this
            // reports the version of this library.
            CurrentModule.Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            // See if we can connect to the navigation module and inform it about our port and machine name
            var endpointCache = await NotifyListeningPortToNavigation();

            await InitializeServiceEndpointCache(endpointCache.Result);
            InitializeModulesState(endpointCache.Result.Cache);

            Logger.Log(LogType.Success, $"Started listening on port {port}");

            return new GenericResult<WebApplication>(app);
        }
        catch (ModuleStartupException)
        {
            throw;
        }
        catch (Win911SecurityConfigurationException)
        {
            throw;
        }
        catch (TaskCanceledException)
        {
            // The app is disposed here before the cancellation is rethrown; StartServer then
            // ignores the exception.
            if (app is not null)
                await app.DisposeAsync();
            throw;
        }
        catch (Exception ex)
        {
            // Any other failure becomes a failed result, so StartServer moves on to the next port.
            Logger.LogException(ex);
            if (app is not null)
                await app.DisposeAsync();
            return new GenericResult<WebApplication>(ex);
        }
    }

    protected virtual async ValueTask<GenericResult<ModuleInformationCache>> NotifyListeningPortToNavigation()
    {
        var retryCount = 0;
        var log = true;

        // This determines how fast we retries to get connected with the Navigation module
        TimeSpan[] retryDelays =
        {
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(5),
            TimeSpan.FromSeconds(10),
            TimeSpan.FromSeconds(30)
        };

        GenericResult<ModuleInformationCache> response;
        do
        {
            response = await InformModuleEntryPointToNavigation(log);
            if (!response.Succeeded)
            {
                try
                {
                    var delay = retryCount < retryDelays.Length
                        ? retryDelays[retryCount]
                        : retryDelays.Last();

                    // First Try Logs Warning, all other Logs error, then no more logs
                    if (retryCount <= 3)
                    {
                        // Trace: attempts at retryCount 0–2 log warnings and keep log true; at 3
                        // one error is logged and log becomes false. From then on neither this
                        // block nor the registering message logs anything.
                        var logType = retryCount <= 2
                            ? LogType.Warning
                            : LogType.Error;

                        var logMsg = logType == LogType.Warning
                            ? $"Unable to get Service Endpoint Information from Navigation Runtime." +
                              $"\nAnother attempt will occur in {delay.TotalSeconds} seconds." +
                              $"\n\n{response.Error}"
                            : $"Unable to get Service Endpoint Information from Navigation Runtime." +
                              $"\nAnother attempt will occur in {delay.TotalSeconds} seconds" +
                              $"\nbut no further errors shall be logged." +
                              $"\n\n{response.Error}";

                        Logger.Log(logType, logMsg);

                        // Delay, but don't log to the eventlog after the first warning and next failure (after delay) for all future tries
                        log = logType != LogType.Error;
                    }

                    // Cancellation makes the delay throw; the catch swallows it so the loop
                    // condition ends the retries.
                    await Task.Delay(delay, StoppingToken);
                    // The count stops at 5, so it cannot overflow however long navigation stays
                    // unreachable.
                    if (retryCount <= retryDelays.Length)
                        retryCount++;
                }
                catch (TaskCanceledException)
                {
                    // Ignore Cancellation
                }
            }
        } while (!StoppingToken.IsCancellationRequested && !response.Succeeded);

        // Reached only on shutdown. The TaskCanceledException lets StartHosting dispose the app
        // and StartServer end quietly.
        if (!response.Succeeded)
            throw new TaskCanceledException();

        Logger.Log(LogType.Success, $"Module {CurrentModule.Type} successfully registered with Navigation Module Map");
        return response;
    }

    protected virtual async Task InitializeServiceEndpointCache(
        ModuleInformationCache serviceEndpointCache)
    {
        // The whole cache is handed over with its timestamp.
        await ServiceEndpointCache.Refresh(
            serviceEndpointCache.Cache,
            serviceEndpointCache.Timestamp);
    }

    protected virtual void InitializeModulesState(List<ModuleInformation> serviceEndpointCache)
    {
        foreach (var item in serviceEndpointCache)
        {
            // Every module in navigation's reply starts as Unknown; real statuses arrive later
            // through ModuleState.
            ModuleState.AddOrUpdate(new ModuleStatus(item, StartupStatus.Unknown));
        }
    }

    protected virtual async ValueTask<GenericResult<ModuleInformationCache>> InformModuleEntryPointToNavigation(bool log)
    {
        // The log flag affects only this message, not the call itself.
        if (log)
            Logger.Log(LogType.Information, $"Registering {CurrentModule.Type} with Navigation Module Map");

        // Returns a failed result rather than throwing on failure; the retry loop depends on this.
        var result = await NavigationMapInvoker
            .TryInvokeAsync<ModuleInformationCache>(
            async service => await service.InformModuleEntryPointToNavigation(CurrentModule));

        return result;
    }

    protected virtual async ValueTask<WebApplication> BuildApplication(int port)
    {
        var serverMaxReceiveMessageSize = AppSettings.TryGetValue("MaxReceiveMessageSize", 104857600); // 100MB
        var serverMaxSendMessageSize = AppSettings.TryGetValue("MaxSendMessageSize", 104857600); // 100MB

        // Build the server host
        var builder = WebApplication.CreateBuilder();

        // ValidateOnBuild makes builder.Build throw if any registration cannot be constructed.
        // Scope validation runs only in Development.
        builder.Host.UseDefaultServiceProvider(
            (context, options) =>
            {
                options.ValidateScopes = context.HostingEnvironment.IsDevelopment();
                options.ValidateOnBuild = true;
            });

        // Must come before Build because it sets Kestrel's listen options; in secure mode it may
        // throw a security configuration exception.
        await ConfigureAppSecurity(builder, port);

        // The base registrations are added first, then the subclass's, then gRPC.
        ServiceCollection = builder.Services;
        AddDependencies(ServiceCollection);

        ConfigureRuntimeServiceDependencies(ServiceCollection);

        var grpcServerBuilder = ServiceCollection.AddCodeFirstGrpc(config =>
        {
            config.ResponseCompressionLevel = CompressionLevel.Optimal;
            config.MaxReceiveMessageSize = serverMaxReceiveMessageSize;
            config.MaxSendMessageSize = serverMaxSendMessageSize;
            config.EnableDetailedErrors = true;
        });

        // The data portal and high-priority services get only TargetModuleInterceptor. The regular
        // services also get ServiceInterceptor, the instance registered in AddDependencies whose
        // blocking flag the runtime start and stop methods set.
        GetDataPortal().RegisterInterceptor<TargetModuleInterceptor>(grpcServerBuilder);

        // The service lists are fetched again in StartHosting, so both calls must return the same
        // services for interceptors and endpoints to match.
        var grpcServicesData = GetHighPriorityGrpcServicesData();
        foreach (var swc in grpcServicesData)
        {
            swc.RegisterInterceptor<TargetModuleInterceptor>(grpcServerBuilder);
        }

        grpcServicesData = GetGrpcServicesData();
        foreach (var swc in grpcServicesData)
        {
            swc.RegisterInterceptor<ServiceInterceptor>(grpcServerBuilder);
            swc.RegisterInterceptor<TargetModuleInterceptor>(grpcServerBuilder);
        }

        // The hook runs after the built-in interceptors are registered.
        RegisterInterceptors(grpcServerBuilder);

        var app = builder.Build();
        
        // Initialize global service provider cache
        ModuleSettings.ServiceProvider = app.Services;
        
        return app;
    }

    protected virtual void AddDependencies(IServiceCollection serviceCollection)
    {
        // Instances from the outer host are registered as singletons so the web app shares them.
        // The open generic entries map each closed interface to the matching closed
        // implementation.
        serviceCollection
            .AddSingleton(CurrentModule)
            .AddSingleton(Logger)
            .AddSingleton(AppSettings)
            .AddSingleton(ServiceEndpointCache)
            .AddSingleton(CertificateManager)
            .AddSingleton(ModuleState)
            .AddSingleton(ServiceInterceptor)
            .AddSingleton<IPortMismatch, PortMismatch>()
            .AddSingleton<INavigationEndpointProvider, NavigationEndpointProvider>()
            .AddSingleton(typeof(IInvoker<>), typeof(Invoker<>))
            .AddSingleton(typeof(IEndpointInvoker<>), typeof(EndpointInvoker<>))
            .AddSingleton(typeof(INavigationInvoker<>), typeof(NavigationInvoker<>))
            .AddSingleton<IEndpointFactory, EndpointFactory>()
            .AddSingleton<INavigationEndpointFactory, NavigationEndpointFactory>()
            .AddSingleton<IDatabaseTest, DatabaseTest>()
            .AddSingleton<ISourceInfoManager, SourceInfoManager>()
            .AddSingleton<ILicenseInfoProviderFactory, LicenseInfoProviderFactory>()
            .AddSingleton<IAsyncLockFactory, AsyncLockFactory>();
    }

    protected virtual async ValueTask ConfigureAppSecurity(WebApplicationBuilder builder, int port)
    {
        var inSecureMode = AppSettings.IsSecure;
        // 1024 * 1024 * 100 is 104,857,600 bytes. These window sizes are applied only in the
        // non-secure branch.
        var http2InitialConnectionWindowSize = AppSettings.TryGetValue<int>("Http2InitialConnectionWindowSize", 1024 * 1024 * 100);
        var http2InitialStreamWindowSize = AppSettings.TryGetValue<int>("Http2InitialStreamWindowSize", 1024 * 1024 * 100);

        if (!inSecureMode)
        {
            builder.WebHost.ConfigureKestrel(options =>
            {
                // Plain HTTP/2 on all interfaces without TLS, so clients must use HTTP/2 prior
                // knowledge.
                options.Listen(IPAddress.Any, port, listenOptions =>
                {
                    listenOptions.Protocols = HttpProtocols.Http2;
                });

                options.Limits.Http2.InitialConnectionWindowSize = http2InitialConnectionWindowSize;
                options.Limits.Http2.InitialStreamWindowSize = http2InitialStreamWindowSize;
            });

            return;
        }

        // Both the certificate and the thumbprint list must load; either failure stops startup
        // with a security configuration exception.
        var certificateResult = await CertificateManager.GetCertificate();
        if (!certificateResult.Succeeded)
        {
            var message = "Unable to start with security turned on, failed to load certificate: " + certificateResult.Error;
            throw new Win911SecurityConfigurationException(message);
        }

        var thumbprintsResult = await CertificateManager.LoadThumbprints(false);
        if (!thumbprintsResult.Succeeded)
        {
            var message = "Unable to start with security turned on, failed to load certificate thumbprints: " + thumbprintsResult.Error;
            throw new Win911SecurityConfigurationException(message);
        }

        SetHttpsSecuritySettings(builder, port, certificateResult.Result);
    }

    protected virtual void SetHttpsSecuritySettings(
        WebApplicationBuilder builder,
        int port,
        X509Certificate2 certificate)
    {
        builder.WebHost.ConfigureKestrel(options =>
        {
            // TLS without requesting client certificates.
            options.ConfigureHttpsDefaults(httpsOptions =>
            {
                httpsOptions.ClientCertificateMode = ClientCertificateMode.NoCertificate;
            });
            options.Listen(IPAddress.Any, port, listenOptions =>
            {
                listenOptions.Protocols = HttpProtocols.Http2;
                // Every interface listens with HTTP/2 over TLS using the loaded certificate.
                listenOptions.UseHttps(certificate);
            });
        });
    }

    /// <summary>
    /// Override to add interceptors; it runs after the built-in ones.
    /// </summary>
    protected virtual void RegisterInterceptors(IGrpcServerBuilder grpcServerBuilder)
    {
    }

    protected virtual async ValueTask OnStartRuntime()
    {
        Logger.Log(LogType.Information, ID: 901, RuntimeStartingMessage);

        // Requests are unblocked before StartRuntime runs, so regular services accept calls while
        // the runtime starts.
        ServiceInterceptor.BlockIncomingRequests = false;
        ServiceInterceptor.BlockingReason = string.Empty;

        if (!_runtimeAlreadyStarted)
        {
            await StartRuntime();
            _runtimeAlreadyStarted = true;
        }

        Logger.Log(LogType.Information, ID: 901, RuntimeStartedMessage);
    }

    protected virtual async ValueTask OnStopRuntime(string message)
    {
        Logger.Log(LogType.Information, ID: 901, RuntimeStoppingMessage);

        // Requests are blocked before StopRuntime runs, so regular services take no new calls
        // during the stop; the reason goes to the interceptor.
        ServiceInterceptor.BlockIncomingRequests = true;
        ServiceInterceptor.BlockingReason = message;

        try
        {
            await StopRuntime();
            _runtimeAlreadyStarted = false;
            ModuleState.Update(new ModuleStatus(ModuleState.CurrentModule, StartupStatus.Stopped));
        }
        catch (Exception ex)
        {
            // If StopRuntime throws, the error is logged and swallowed, and _runtimeAlreadyStarted
            // stays true, so a later start will not call StartRuntime.
            Logger.LogException(ex, message: "There was an error while stopping the runtime logic");
        }

        Logger.Log(LogType.Information, ID: 901, RuntimeStoppedMessage);
    }

    protected abstract void ConfigureRuntimeServiceDependencies(IServiceCollection services);

    protected abstract IServerDataPortalService GetDataPortal();

    /// <summary>
    /// Called once in BuildApplication and once in StartHosting per port attempt.
    /// </summary>
    protected abstract List<IServiceInformation> GetHighPriorityGrpcServicesData();

    protected abstract List<IServiceInformation> GetGrpcServicesData();

    /// <summary>
    /// Called on every license check.
    /// </summary>
    protected abstract LicenseBase LocalLicenseInstance();

    protected abstract ValueTask StartRuntime();

    protected abstract ValueTask StopRuntime();

    /// <summary>
    /// This method is an easy way for subclasses to register their own params
    /// </summary>
    protected virtual void CreateHostDependencies(IServiceProvider services)
    {
    }

    /// <summary>
    /// Timer callbacks run on a thread-pool thread, so re-checks happen outside the startup path.
    /// </summary>
    private async void LicenseTimerElapsed(object? sender, ElapsedEventArgs e)
    {
        await CheckLicenseAndStart();
    }

    private async Task CheckLicenseAndStart()
    {
        //kill the license timer for now. We will start it again and may change the interval.
        StopTimer();

        var valid = await CheckLicense();

        if (!valid)
        {
            if (_flag > 2)
            {
                // After more than three failures, the runtime stops and the license is re-checked
                // about a day later (plus 1–119 s).
                _licenseTimer = new System.Timers.Timer(TimeSpan.FromDays(1).TotalMilliseconds + (1000 * _random.Next(1, 120))); // 1 to 120 seconds
                await OnStopRuntime("There was an issue with your license, please verify your TELTATRA license is valid.");
            }
            else
            {
                // The first three failures retry after 1,000 to 119,000 ms, since Next's upper
                // bound is exclusive.
                _licenseTimer = new System.Timers.Timer(1000 * _random.Next(1, 120)); // 1 to 120 seconds
                _flag += 1;
            }
        }
        else
        {
            try
            {
                await OnStartRuntime();
            }
            catch (Exception ex)
            {
                // A start failure stops the whole service and schedules no further check.
                StopExecution(ex.ToString());
                return;
            }
            _licenseTimer = new System.Timers.Timer(TimeSpan.FromDays(1).TotalMilliseconds + (1000 * _random.Next(1, 120))); //1 to 120 seconds
            _flag = 0;
        }

        // AutoReset stays at its default of true, but each run calls StopTimer first, so every
        // timer fires once.
        _licenseTimer.Elapsed += LicenseTimerElapsed;
        _licenseTimer.Start();
    }

    private void StopTimer()
    {
        if (_licenseTimer is null)
            return;

        // The handler is detached before disposal so a timer still pending cannot start another
        // check.
        _licenseTimer.Stop();
        _licenseTimer.Elapsed -= LicenseTimerElapsed;
        _licenseTimer.Dispose();
        _licenseTimer = null;
    }

    private async ValueTask<bool> CheckLicense()
    {
        var licenseInstance = LocalLicenseInstance();

        // The licensed, violated and demo-expired flags are logged on every check.
        Logger.Log(LogType.Information, ID: 901, string.Format(StringResources.ModuleServiceBase_CheckLicenseInformation,
            Environment.NewLine,
            licenseInstance.IsLicensed,
            licenseInstance.IsViolated,
            licenseInstance.IsDemoExpired));

        if (!licenseInstance.IsLicensed)
        {
            if (!_licenseMissingLogged)
            {
                Logger.Log(LogType.Error, ID: 901, licenseInstance.GetNotLicensedMessage());
                _licenseMissingLogged = true;
            }
        }
        else
        {
            _licenseMissingLogged = false;
        }

        // Awaited before the violation and demo messages below are read.
        await licenseInstance.LoadLocalLicenseMessages();

        if (licenseInstance.IsViolated)
        {
            if (!_licenseViolationLogged)
            {
                Logger.Log(LogType.Error, ID: 901, licenseInstance.GetLicenseViolationMessage());
                _licenseViolationLogged = true;
            }
        }
        else
        {
            _licenseViolationLogged = false;
        }

        if (licenseInstance.IsDemo)
        {
            if (licenseInstance.IsDemoExpired)
            {
                Logger.Log(LogType.Error, ID: 901, licenseInstance.GetDemoExpiredMessage());
            }
            else if (licenseInstance.DemoTimeRemaining.Days != _demoDaysRemaining)
            {
                _demoDaysRemaining = licenseInstance.DemoTimeRemaining.Days;
                // With a 10-day demo, the check reading 10 logs once; the next log comes when Days
                // reads 9.
                Logger.Log(LogType.Warning, 1, 901, licenseInstance.GetDemoExpiringMessage());
            }
        }

        // Valid only if licensed, not violated and the demo has not expired; a non-demo license is
        // never reported as demo-expired.
        return licenseInstance.IsLicensed && !licenseInstance.IsViolated && !licenseInstance.IsDemoExpired;
    }

    protected virtual async Task StartWin911Module()
    {
        Logger.Log(LogType.Information, ID: 901, "Starting...");
        
        // Order: SQL Server, independent logic, required modules, then the license check that
        // starts the runtime.
        await ModuleState.WaitSqlServer();

        var flag = await IsIndependentLogicExecuted();
        // On false, StopExecution has already run, so startup just ends.
        if (!flag)
            return;

        // The module wants more control over waiting for modules
        await WaitForRequiredModulesToBeReady();

        await CheckLicenseAndStart();
    }

    /// <summary>
    /// A failed result and a thrown exception both route to StopExecution and return false.
    /// </summary>
    protected virtual async Task<bool> IsIndependentLogicExecuted()
    {
        try
        {
            var result = await StartLogicIndependentFromModules();
            if (result.Succeeded is false)
            {
                StopExecution(result.Error!);
                return false;
            }
        }
        catch (Exception ex)
        {
            StopExecution(ex.ToString());
            return false;
        }
        return true;
    }

    protected virtual async Task WaitForRequiredModulesToBeReady()
    {
        // Subscribing before the initial check means a status change between the check and the
        // await is not missed.
        ModuleState.ModuleStatusChanged += HandleModuleStatusChanged;

        // Do an initial check in the case the service restarted but we were already at startup status
        var ready = await VerifyRequiredModulesAreReady(true);

        // Wait for the up date to come through
        if (!ready)
        {
            // Ends only when HandleModuleStatusChanged completes the source.
            await RequiredModulesCompletion.Task;
        }

        ModuleState.Update(new ModuleStatus(ModuleState.CurrentModule, StartupStatus.ServiceReady));
    }

    /// <summary>
    /// Passes false, so event-driven checks never overwrite this module's status with
    /// WaitingOnSystem.
    /// </summary>
    protected virtual async void HandleModuleStatusChanged(object? sender, EventArgs<ModuleStatus> e)
    {
        var ready = await VerifyRequiredModulesAreReady(false);
        if (ready)
        {
            RequiredModulesCompletion.TrySetResult(true);
        }
    }

    protected virtual async Task<bool> VerifyRequiredModulesAreReady(bool updateStatus)
    {
        var modules = await ModuleState.GetAllModulesStatus(updateStatus);

        // Modules are matched by type name or by group type.
        var requiredModules = modules
            .Where(m => RequiredModule.Contains(m.Type)
                || RequiredModules.Contains(m.ModuleGroupType))
            .ToList();

        // If none of the reported modules are required, the list is empty and this counts as
        // ready.
        if (requiredModules.Any() && requiredModules.All(m => m.Status == StartupStatus.ServiceReady) is false)
        {
            if (updateStatus)
            {
                ModuleState.Update(new ModuleStatus(ModuleState.CurrentModule, StartupStatus.WaitingOnSystem));
            }
            return false;
        }

        // Turn off the state change event so we don't keep doing this once all the modules are
        // already up and running.
        ModuleState.ModuleStatusChanged -= HandleModuleStatusChanged;

        return true;
    }

    protected virtual Task<GenericResult> StartLogicIndependentFromModules()
    {
        // Default: nothing to run, and it reports success.
        return Task.FromResult(new GenericResult(true));
    }

    protected virtual void StopExecution(string error)
    {
        var message = "Unable to start, Windows Service is stopping. Please fix following errors and start Windows Service again;\n\n" + error;
        // Recorded as NotStarted with the full message before the outer host is asked to stop.
        ModuleState.Update(new ModuleStatus(ModuleState.CurrentModule, StartupStatus.NotStarted, message, true));

        Logger.Log(LogType.Error, ID: 901, message);
        Host.StopAsync();
    }

    public override void Dispose()
    {
        // The timer is stopped before disposal so no further license check fires.
        if (_licenseTimer is not null)
        {
            _licenseTimer.Stop();
            _licenseTimer.Dispose();
        }

        base.Dispose();
    }
}
