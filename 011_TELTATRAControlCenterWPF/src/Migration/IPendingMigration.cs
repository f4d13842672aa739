using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.ControlCenter.WPF.Migration;

/// <summary>
/// One step of the ControlCenter.db schema; MigrateUp sets the database's UserVersion to
/// MigrationNumber when it succeeds.
/// </summary>
public interface IPendingMigration
{
    int MigrationNumber { get; }

    GenericResult MigrateUp();
}
