/*
 * A numbered migration step that runs upward and returns a GenericResult.
 */
namespace TELTATRA.ControlCenter.WPF.Migration
{
    using TELTATRA.BusinessCore.MessageData;

    public interface IPendingMigration
    {
        int MigrationNumber { get; }
        GenericResult MigrateUp();
    }
}
