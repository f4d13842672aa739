/*
 * Database setup operations: a factory reset and a migration to the latest database.
 */
namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IDatabaseInitializer
    {
        void FactoryReset();
        void MigrateToLatestDatabase();
    }
}
