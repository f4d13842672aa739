/*
 * Runs pending database migrations through one shared instance. MigrateToLatest reads the LiteDB
 * user version, asks MigrationFactory which migrations apply to it, runs each one, and then stamps
 * the database with CurrentMigrationLevel. HasPerformMigration records whether that stamp was
 * written during this run. Any exception is logged and swallowed, so callers never see a failure
 * directly.
 */
namespace TELTATRA.Announcer.Runtime.Migration
{
    using System;
    using TELTATRA.Announcer.Runtime.DataRepository.Repositories;
    using TELTATRA.Core.WPF.Contracts;
    using TELTATRA.Core.WPF.Helpers;

    /// <summary>
    /// A class controlling which migrations are applied to the database.
    /// This initializes the clungy migration system.
    /// </summary>
    public class MigrationManager
    {
        private static readonly MigrationManager Instance = new MigrationManager();
        public ILogger Logger { get; set; } = new RuntimeLogger();

        public MigrationFactory MigrationFactory { get; set; } = new MigrationFactory();

        /// <summary>
        /// Version written to the database after migrating. A database at 0 is migrated and raised
        /// to 1; one already at 1 is left untouched.
        /// </summary>
        private const int CurrentMigrationLevel = 1;

        public bool HasPerformMigration { get; private set; }

        #region Singleton
        public static MigrationManager Singleton => Instance;

        private MigrationManager()
        {
        }
        #endregion

        /// <summary>
        ///     This method must be called on application startup. It will migrate the
        ///     database to the latest available migration version.
        /// </summary>
        public void MigrateToLatest()
        {
            try
            {
                int currentUserVersion = GetCurrentUserVersion();
                //Update/Create database from a previous version
                foreach (IPendingMigration migration in MigrationFactory.GetMigration(currentUserVersion))
                {
                    migration.MigrateUp();
                }

                // Runs only after every migration has succeeded. If one throws, control jumps to
                // the catch and the version stays as read, so the next call to MigrateToLatest
                // runs the same migrations again.
                UpdateUserVersionToCurrentMigrationLevel(currentUserVersion);
            }
            catch(Exception ex)
            {
                Logger.LogException(ex, 0, "Error trying to access database. Please make sure if Announcer.db file exists and verify user permission on the files and folder.");
            }
        }

        /// <summary>
        ///     Returns a user version of the current the database.
        ///     This number can be used to determine if we need to make
        ///     a database update.
        /// </summary>
        private int GetCurrentUserVersion()
        {
            return DatabaseProvider.AnnouncerDatabase.UserVersion;
        }

        /// <summary>
        ///     Update the database's user version if we have done a database update.
        /// </summary>
        /// <param name="currentUserVersion">Current database user version</param>
        private void UpdateUserVersionToCurrentMigrationLevel(int currentUserVersion)
        {
            // Skips the write when nothing changed, so HasPerformMigration stays false for a
            // database already at the current level.
            if (CurrentMigrationLevel == currentUserVersion) {
                return;
            }
            HasPerformMigration = true;
            DatabaseProvider.AnnouncerDatabase.UserVersion = CurrentMigrationLevel;
        }
    }
}
