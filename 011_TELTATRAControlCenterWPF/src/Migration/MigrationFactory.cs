/*
 * Builds the full list of ControlCenter.db migrations and returns only those whose MigrationNumber
 * is above the database's UserVersion, sorted ascending so they run in order.
 */
using System.Collections.Generic;
using System.Linq;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Migration;

/// <summary>
/// Lists every migration of ControlCenter.db and hands out those above its UserVersion.
/// </summary>
public class MigrationFactory : IMigrationFactory
{
    private readonly ILogger _logger;
    private readonly IAppSettings _appSettings;
    private readonly DispatcherManager _dispatcherManager;

    public MigrationFactory(ILogger logger, IAppSettings appSettings, DispatcherManager dispatcherManager)
    {
        _logger = logger;
        _appSettings = appSettings;
        _dispatcherManager = dispatcherManager;
    }

    public List<IPendingMigration> GetMigration()
    {
        var userVersion = DatabaseProvider.ControlCenterDatabase.UserVersion;
        var migrations = new List<IPendingMigration>
        {
            new FirstRun(_logger, _appSettings, _dispatcherManager),
            new AnnouncerMigration(_logger),
            new DashboardMigration()
        };

        // For example, with UserVersion 1 and steps numbered 1, 2 and 3, steps 2 and 3 come back
        // in that order. The order of the list above doesn't matter.
        return migrations.Where(m => m.MigrationNumber > userVersion).OrderBy(m => m.MigrationNumber).ToList();
    }
}
