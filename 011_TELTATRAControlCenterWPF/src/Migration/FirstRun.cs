/*
 * Seeds a fresh install with its first settings. It stores default announcer audio settings when
 * none exist. If the default configuration has no items, it adds one navigation connection built
 * from app settings, tries to fill in that connection's log database connection string through the
 * dispatcher manager, and saves the configuration. Only a successful save sets the control center
 * database user version to this migration's number.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Migration;

internal class FirstRun : IPendingMigration
{
    private readonly ILogger _logger;
    private readonly IAppSettings _appSettings;
    private readonly DispatcherManager _dispatcherManager;

    public int MigrationNumber => 1;

    public FirstRun(ILogger logger, IAppSettings appSettings, DispatcherManager dispatcherManager)
    {
        _logger = logger;
        _appSettings = appSettings;
        _dispatcherManager = dispatcherManager;
    }

    public GenericResult MigrateUp()
    {
        _logger.Log(LogType.Info, 0, "Start migrating FirstRun migration....");

        // The announcer plays only with stored audio settings, so a fresh install stores the
        // defaults. Without speech or audio on the machine this is logged and the first run goes on.
        try
        {
            var audioManager = Announcer.Runtime.Managers.AudioManager.Singleton;
            // The lookup task is waited on synchronously through Result.
            if (audioManager.AudioRepository.GetDefault().Result is null)
            {
                audioManager.AudioRepository.Save(audioManager.GetDefaultAudioSettings());
            }
        }
        catch (Exception e)
        {
            _logger.LogException(e, 0);
        }

        ConfigurationRepository configurationRepository = new();

        var configurationsResult = configurationRepository.GetDefault();
        // A failed read is only logged. The run goes on, and a null result is handled below as an
        // empty configuration.
        if (!configurationsResult.Succeeded)
        {
            _logger.Log(LogType.Error, 0,
                $"Error creating FirstRun migration, \n reason: unable to get default configuration. \n Error: {configurationsResult.Error}");
        }

        // This gives the Any check and the Add below a collection to work on.
        if (configurationsResult.Result is null)
        {
            configurationsResult.Result = new ConfigurationEdit()
            {
                ConfigurationItems = new ObservableCollection<ConfigurationItemEdit>()
            };
        }

        // Any existing item counts as already configured. The method returns success without
        // saving and without changing the user version.
        if (configurationsResult.Result.ConfigurationItems.Any())
        {
            return new GenericResult(true);
        }

        // Name and NavigationHost both come from "NavigationMachineName", defaulting to
        // "localhost". The port defaults to 4020.
        configurationsResult.Result.ConfigurationItems.Add(new ConfigurationItemEdit()
        {
            Name = _appSettings.TryGetValue("NavigationMachineName", "localhost"),
            NavigationHost = _appSettings.TryGetValue("NavigationMachineName", "localhost"),
            NavigationPort = _appSettings.TryGetValue("NavigationPort", 4020),
            LiveEnabled = true,
            HistoryEnabled = true
        });

        try
        {
            // This runs the async lookup on the thread pool and blocks until it finishes. Any
            // exception is caught below, which leaves LogConnectionString unset.
            var getConnectionString = Task.Run(async () =>
            {
                return await _dispatcherManager.GetLogDatabaseConnectionString(configurationsResult.Result.ConfigurationItems[0]);
            }).GetAwaiter().GetResult();

            configurationsResult.Result.ConfigurationItems[0].LogConnectionString = getConnectionString.Result;
        }
        catch (Exception e)
        {
            _logger.LogException(e, 0);
        }

        // The configuration is saved even when the connection string lookup threw.
        var result = configurationRepository.Save(configurationsResult.Result);

        if (result.Succeeded)
        {
            _logger.Log(LogType.Info, 0, "Finished migrating FirstRun.");
            // The version is recorded only after a successful save, so a failed save leaves it
            // unchanged.
            DataRepository.Repositories.DatabaseProvider.ControlCenterDatabase.UserVersion =
                MigrationNumber;
        }

        return new GenericResult(result);
    }
}
