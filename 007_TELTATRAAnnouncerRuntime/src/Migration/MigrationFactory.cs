/*
 * Maps the stored database version to the migrations still to run: version 0 yields
 * FirstMigration, and every other version yields an empty list, so MigrateToLatest runs nothing.
 */
namespace TELTATRA.Announcer.Runtime.Migration
{
    using System.Collections.Generic;

    /// <summary>
    /// Our facory that update/create and depends on the current version that we have
    /// </summary>
    public class MigrationFactory
    {
        public List<IPendingMigration> GetMigration(int currentUserVersion)
        {
            var migrations = new List<IPendingMigration>();
            //Perform our first migration
            if (currentUserVersion == 0)
            {
                migrations.Add(new FirstMigration());
            }

            return migrations;
        }
    }
}
