/*
 * The Control Center's start: builds the host with the services the code resolves, migrates
 * ControlCenter.db, hands the alarms AlarmBroker raises to the announcer's playback queue, starts
 * the hosted services (DispatcherManager, AlarmBroker) and shows the main window.
 */
using System.Globalization;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Factories;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Security;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;
using TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;
using TELTATRA.ControlCenter.WPF.Migration;
using TELTATRA.Extensions;

namespace TELTATRA.ControlCenter.WPF;

public partial class App : Application
{
    public static IHost ServiceHost { get; private set; }

    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        ServiceHost = Host.CreateDefaultBuilder(e.Args)
            .ConfigureServices(services => services
                .AddSingleton<IAppSettings, AppSettings>()
                .AddSingleton<ILogger, RuntimeLogger>()
                .AddSingleton<IAsyncLockFactory, AsyncLockFactory>()
                .AddSingleton<ICryptoHelper, CryptoHelper>()
                .AddSingleton<ICertificateManager, CertificateManager>()
                .AddSingleton<INavigationEndpointFactory, NavigationEndpointFactory>()
                .AddSingleton<INavigationEndpointProvider, NavigationEndpointProvider>()
                .AddSingleton(typeof(INavigationInvoker<>), typeof(NavigationInvoker<>))
                .AddSingleton<DispatcherManager>()
                .AddHostedService(sp => sp.GetRequiredService<DispatcherManager>())
                .AddHostedService<AlarmBroker>()
                .AddSingleton<IMigrationFactory, MigrationFactory>()
                .AddSingleton<MigrationManager>()
                .AddSingleton<IXlReportCache, XlReportCache>()
                .AddSingleton<IXlReporterProxyFactory, XlReporterProxyFactory>()
                .AddSingleton<IXlReportProvider, XlReportProvider>())
            .Build();
        ModuleSettings.ServiceProvider = ServiceHost.Services;

        AnnounceAlarms();

        await ServiceHost.StartAsync();
        // After the start: the first run asks the started DispatcherManager for the log connection string.
        ServiceHost.Services.GetRequiredService<MigrationManager>().MigrateToLatest();

        var cultureCode = await ServiceHost.Services.GetRequiredService<DispatcherManager>().GetSystemCultureCode();
        if (cultureCode.Succeeded && !string.IsNullOrEmpty(cultureCode.Result))
        {
            CultureManager.SetCulture(new CultureInfo(cultureCode.Result));
        }

        MainWindow = new MainWindow();
        MainWindow.Show();
    }

    /// <summary>
    /// The announcer plays what AlarmBroker raises on its queue thread: a new or changed alarm is
    /// queued (by the system's announcer and standby settings), a removed one dropped, and a
    /// cleared Dispatcher's announcements cleared.
    /// </summary>
    private static void AnnounceAlarms()
    {
        AlarmBroker.ProcessNotificationEventBackground += (_, isInStandByMode, broadcast) => PlaybackQueueManager.Singleton.ProcessNotification(isInStandByMode, broadcast);
        AlarmBroker.InvalidateNotificationEventBackground += (_, alarmId) => PlaybackQueueManager.Singleton.RemoveEvent(alarmId.AlarmLifetimeId);
        AlarmBroker.InvalidateDispatcherEventsBackground += dispatcherId => PlaybackQueueManager.Singleton.ClearDispatcherQueue(dispatcherId);
    }

    protected override async void OnExit(ExitEventArgs e)
    {
        await ServiceHost.StopAsync();
        ServiceHost.Dispose();
        base.OnExit(e);
    }
}
