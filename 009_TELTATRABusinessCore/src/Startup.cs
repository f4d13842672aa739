/*
 * Runs a module as a generic host that can also run as a Windows service. It sets the settings
 * file name, serializer and principal options, loads the UI culture and passes it to the caller's
 * starting callback, then builds the host from JSON settings and singleton services. After the
 * build it reads settings to set up logging and the DAL factory, starts the host, runs the
 * optional started callback, waits for shutdown and disposes the host.
 */
namespace TELTATRA.BusinessCore;

using System.Globalization;
using TELTATRA.StringResourceCore.Resources;
using System.Security.Principal;
using TELTATRA.BusinessCore.Culture;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Health;
using TELTATRA.BusinessCore.Interceptors;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.ServiceBases;
using TELTATRA.BusinessCore.Security;
using TELTATRA.BusinessCore.DataAccess;
using TELTATRA.BusinessCore.Factories;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using ProtoBuf.Meta;

/// <summary>
/// Fixes the endpoint cache to ServiceEndpointCache, so callers choose only the module
/// initialization type.
/// </summary>
public class Startup<TModuleInitialization> : Startup<TModuleInitialization, ServiceEndpointCache> where TModuleInitialization: ModuleInitialization
{
    
}

public class Startup<TModuleInitialization, TServiceEndpointCache> where TModuleInitialization : ModuleInitialization where TServiceEndpointCache : class, IServiceEndpointCache
{
    public async Task RunAsync(ModuleInformation moduleInformation, Func<CultureInfo, Task> starting, Func<IHost, Task>? started = null,
        Action<IServiceCollection>? registerDependencies = null, CancellationToken cancellationToken = default, string? appSettingsFileName = null)
    {
        // Must be set before Build, because the static configuration lambda below reads this
        // static value.
        AppSettings.AppSettingsFileName = appSettingsFileName;

        // Lets protobuf-net serialize types that have a static Parse method as strings.
        RuntimeTypeModel.Default.AllowParseableTypes = true;
        AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

        // The culture is assigned before the starting callback runs, so the callback and
        // StringResources see the same value.
        StringResources.Culture = await CultureManagerProgramData.GetCultureInfo();
        await starting(StringResources.Culture);

        var host = Host.CreateDefaultBuilder()
            .UseWindowsService()
            .ConfigureAppConfiguration(static app =>
            {
                app.AddJsonFile(AppSettings.AppSettingsFileName!);
                // This file is optional; because it is added later, its keys override those in the
                // main settings file.
                app.AddJsonFile("appsettings.debug.json", true);
            })
            .ConfigureServices(services =>
            {
                services.AddSingleton<IModuleState, ModuleState>()
                    .AddSingleton<IServiceEndpointCache, TServiceEndpointCache>()
                    .AddSingleton<INavigationEndpointFactory, NavigationEndpointFactory>()
                    .AddSingleton<IEndpointFactory, EndpointFactory>()
                    .AddSingleton<IPortFinder, PortFinder>()
                    .AddSingleton<ICertificateManager, CertificateManager>()
                    .AddSingleton<ICryptoHelper, CryptoHelper>()
                    .AddSingleton<IDatabaseTest, DatabaseTest>()
                    .AddSingleton<ServiceInterceptor>()
                    .AddSingleton<IAppSettings, AppSettings>()
                    .AddSingleton<ILogger, RuntimeLogger>()
                    .AddSingleton<ModuleInformation>(moduleInformation)
                    .AddHostedService<TModuleInitialization>()
                    .AddSingleton(typeof(IInvoker<>), typeof(Invoker<>))
                    .AddSingleton(typeof(IEndpointInvoker<>), typeof(EndpointInvoker<>))
                    .AddSingleton(typeof(INavigationInvoker<>), typeof(NavigationInvoker<>))
                    .AddSingleton<INavigationEndpointProvider, NavigationEndpointProvider>()
                    .AddSingleton<IPortMismatch, PortMismatch>()
                    .AddSingleton<IAsyncLockFactory, AsyncLockFactory>();
                // Caller registrations come last, so for single-instance resolution they replace
                // any default registered above for the same service type.
                registerDependencies?.Invoke(services);
            })
            .Build();

        var appSettings = host.Services.GetService<IAppSettings>()!;
        // Defaults to false when the "IsAppServer" key is absent.
        ModuleSettings.IsServer = appSettings.TryGetValue("IsAppServer", false);

        // Logging and the DAL factory are set up before StartAsync, so they are ready when hosted
        // services such as the module initialization start.
        Logger.InitializeLogger(appSettings);
        DalFactoryFactory.AppSettings = appSettings;
        try
        {
            await host.StartAsync(cancellationToken);
            if (started is not null)
                await started(host);
            await host.WaitForShutdownAsync(cancellationToken);
        }
        catch (Exception ex)
        {
            // Failures from starting, the started callback or waiting are logged and swallowed, so
            // RunAsync still completes normally; failures before this block propagate.
            Logger.LogException(ex, 0);
        }
        finally
        {
            // Async disposal is preferred when the host supports it, so async cleanup in services
            // is awaited.
            if (host is IAsyncDisposable asyncDisposable)
                await asyncDisposable.DisposeAsync();
            else
                host.Dispose();
        }

        Console.WriteLine("Stopping...");
    }
}
