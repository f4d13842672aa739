/*
 * Resets or upgrades the database behind one Entity Framework context type, logging with the
 * module name given by a derived class. FactoryReset runs drop-and-recreate and then migration, in
 * that order, so the new schema ends at the latest migration. Each step registers a global
 * initializer for TDbContext, and that initializer stays registered for contexts created later in
 * the process.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.DataCore.EF
{
    public class DatabaseInitializerBase<TDbContext, TDbMigrationsConfiguration> : IDatabaseInitializer
        where TDbContext : DbContext, new()
        where TDbMigrationsConfiguration : DbMigrationsConfiguration<TDbContext>, new()
    {
        private readonly string _moduleName;

        protected DatabaseInitializerBase(string moduleName)
        {
            _moduleName = moduleName;
        }

        /// <summary>
        /// Clean slate!
        /// </summary>
        public virtual async ValueTask FactoryReset()
        {
            EventLogWriter.Singleton.WriteInformationToLog($"Running factory reset for {_moduleName}", "");
            await DropCreateNewDatabase();

            await MigrateToLatestDatabase();
        }

        public virtual async ValueTask DropCreateNewDatabase()
        {
            Database.SetInitializer(new DropCreateDatabaseAlways<TDbContext>());
            using var communicationContext = new TDbContext();
            // Passing true makes the initializer run even if this context type was already
            // initialized in the process.
            communicationContext.Database.Initialize(true);
            // Force datainitializer to run
            await communicationContext.SaveChangesAsync();
        }

        public virtual async ValueTask MigrateToLatestDatabase()
        {
            EventLogWriter.Singleton.WriteInformationToLog($"Running migrate method for {_moduleName}", "");
            // Replaces the drop-create initializer set earlier in FactoryReset.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<TDbContext, TDbMigrationsConfiguration>());
            using var communicationContext = new TDbContext();
            communicationContext.Database.Initialize(true);
            // Force datainitializer to run
            await communicationContext.SaveChangesAsync();
        }
    }
}
