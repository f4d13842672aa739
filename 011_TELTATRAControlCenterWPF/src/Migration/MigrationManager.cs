/*
 * Runs the pending migrations from the factory in the order returned, stopping at the first
 * failure and returning that failure. MigrationResult holds the latest outcome and starts as
 * success. Any exception from the factory or a migration is logged with a hint about the database
 * files and replaced by a general migration error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Migration;

public class MigrationManager
{
    private readonly ILogger _logger;
    private readonly IMigrationFactory _migrationFactory;

    public GenericResult MigrationResult { get; private set; } = new(true);

    public bool HasPerformMigration { get; private set; }

    public MigrationManager(ILogger logger, IMigrationFactory migrationFactory)
    {
        _logger = logger;
        _migrationFactory = migrationFactory;
    }
    
    public GenericResult MigrateToLatest()
    {
        
        try
        {
            var pendingMigrations = _migrationFactory.GetMigration();

            // With nothing pending, MigrationResult is returned unchanged.
            if (!pendingMigrations.Any())
            {
                return MigrationResult;
            }

            MigrationResult = Migrate(pendingMigrations);
        }
        catch (Exception e)
        {
            _logger.LogException(e, 0, "Error trying to access database. Please make sure if Announcer.db and ControlCenter.db file exists and verify user permission on the files and folder.");

            MigrationResult = new GenericResult(ControlCenterStringResources.Message_GeneralMigrationError);
        }
        return MigrationResult;
    }
    
    private GenericResult Migrate(List<IPendingMigration> pendingMigration)
    {
        foreach (var migrate in pendingMigration)
        {
            var migrateResult = migrate.MigrateUp();

            if (!migrateResult.Succeeded)
            {
                // Migrations after the failing one are not run. HasPerformMigration keeps whatever
                // earlier migrations set.
                return migrateResult;

            }
            // This is set to true after each successful migration.
            HasPerformMigration = migrateResult.Succeeded;
        }

        return new GenericResult(true);

    }
}
