/*
 * Drives SQL Server backup and restore of one instance's databases through shared static state
 * that callers must fill in order. SetInstanceAndCheckPermissions stores the instance in
 * DataSource. HasWin911Databases then picks the product databases into Win911Databases and derives
 * LogicalSystem, and only after that can BeginBackup or the restore path run. For a restore,
 * DoesBackupMatchTarget loads BackupDatabases from the archive and compares modules by the last
 * dot-separated segment of each name, and BeginRestore restores each backup database over the
 * target database with the same module. Progress text goes to the view model when one is set, else
 * to the console.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using TELTATRA.BackupRestore.Managers;
using TELTATRA.BackupRestore.Models;
using TELTATRA.BackupRestore.Resources;
using TELTATRA.BackupRestore.ViewModels;

namespace TELTATRA.BackupRestore.Helpers
{
    public static class SqlManager
    {
        public static string UserName { get; set; } = WindowsIdentity.GetCurrent().Name;

        /// <summary>
        /// Windows authentication against master, so every command runs as the current Windows user
        /// on the instance named in DataSource.
        /// </summary>
        private static string CurrentUserConnectionString => new SqlConnectionStringBuilder
        {
            DataSource = DataSource,
            InitialCatalog = "master",
            IntegratedSecurity = true
        }.ConnectionString;

        /// <summary>
        /// Builds a new connection on each read; every caller wraps it in using so it is closed
        /// after one operation.
        /// </summary>
        private static SqlConnection Win911Connection => new SqlConnection(CurrentUserConnectionString);

        public static string DataSource { get; set; }

        /// <summary>
        /// Sorted names of the matched product databases on the target; null until
        /// HasWin911Databases assigns it, and read by the backup, compare and restore methods.
        /// </summary>
        public static List<string> Win911Databases { get; set; }

        /// <summary>
        /// Database names found in the archive, set by DoesBackupMatchTarget and iterated by
        /// BeginRestore.
        /// </summary>
        public static List<string> BackupDatabases { get; set; }

        public static string LogicalSystem { get; set; }

        /// <summary>
        /// Returns true only when a trivial query succeeds with the current Windows login; any
        /// failure, such as an unreachable instance or a refused login, is logged and gives false.
        /// DataSource is assigned before the test and stays set even when the test fails.
        /// </summary>
        public static async Task<bool> SetInstanceAndCheckPermissions(string sqlInstance)
        {
            try
            {
                Logger.WriteLogEntry("Checking SQL Permission");
                DataSource = sqlInstance;
                using (var connection = Win911Connection)
                {
                    connection.Open();

                    using (var command = new SqlCommand("SELECT 1", connection))
                    {
                        int result = (int) await command.ExecuteScalarAsync();
                        return result == 1;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteLogEntry(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Selects the product databases from all user databases and reports whether any were
        /// found. An empty or blank argument falls back to the logical system stored in the
        /// registry.
        /// </summary>
        public static async Task<bool> HasWin911Databases(string logicalSystem = "")
        {
            Logger.WriteLogEntry("Getting TELTATRA Databases");

            if (string.IsNullOrWhiteSpace(logicalSystem))
                logicalSystem = RegistryManager.GetLogicalSystem();

            var dbs = await GetDatabases();
            if (!dbs.Any())
            {
                Logger.WriteLogEntry($"No databases exist in the SQL instance {DataSource}");
                return false;
            }

            // First choice: names containing the logical system text; if that text is empty,
            // Contains matches every database.
            Win911Databases =
                dbs.Where(d => d.Contains(logicalSystem)).OrderBy(d => d).ToList();
            if (!Win911Databases.Any())
                Win911Databases = dbs.Where(d => Regex.IsMatch(d, @"[^\.]*\.[^\.]*\.[^\.]*")).OrderBy(d => d).ToList();
            if (!Win911Databases.Any())
            {
                Logger.WriteLogEntry($"No TELTATRA databases exist in the SQL instance {DataSource}");
                return false;
            }
            Logger.WriteLogEntry($"Databases found on target SQL instance:\n\t\t\t\t\t{string.Join("\n\t\t\t\t\t", Win911Databases)}");

            // The logical system is the text before the first dot of the alphabetically first
            // match, so "Plant1.Sys.Alarm" gives "Plant1"; this overwrites LogicalSystem whatever
            // value was used for the search.
            LogicalSystem = Win911Databases.FirstOrDefault()?.Split('.')?.First();
            return Win911Databases.Any();
        }

        /// <summary>
        /// Lists every database on the instance except the four system ones, returning an empty
        /// list when there are none; connection and query errors are not caught here.
        /// </summary>
        public static async Task<List<string>> GetDatabases()
        {
            var databaseModels = new List<string>();
            var dt = new DataTable();
            using (var connection = Win911Connection)
            {
                connection.Open();

                using (var command = new SqlCommand(@"SELECT name FROM master.sys.databases WHERE name NOT IN ('master', 'tempdb', 'model', 'msdb')", connection))
                using (var rdr = await command.ExecuteReaderAsync())
                {
                    dt.Load(rdr);
                    foreach (DataRow row in dt.Rows)
                        databaseModels.Add(row.Field<string>("name"));
                }
            }
            return databaseModels;
        }

        /// <summary>
        /// Writes one .bak per selected database into the temporary directory under backupFolder,
        /// zips them under the logical system name, and returns the zip path on success or the
        /// exception message on failure. Cancellation is checked only before each database starts,
        /// so a running BACKUP finishes first.
        /// </summary>
        public static async Task<Result> BeginBackup(string backupFolder, CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                Logger.WriteLogEntry("Starting SQL Backup");
                CurrentStepMessage(BackupRestoreStringResources.Step_StartingSQLBackup);
                // Clearing the temp directory first keeps .bak files from an earlier run out of
                // the new archive.
                ZipManager.CleanupTempDirectory(backupFolder);
                foreach (string databaseName in Win911Databases)
                {
                    if (cancellationTokenSource?.IsCancellationRequested ?? false)
                    {
                        Logger.WriteLogEntry("SQL Backup Canceled");
                        return new Result();
                    }

                    string backupDatabaseFile = $"{ZipManager.GetWin911TempDirectory(backupFolder)}\\{databaseName}.bak";
                    Logger.WriteLogEntry($"Backing up {databaseName} to {backupDatabaseFile}");
                    CurrentStepMessage(string.Format(BackupRestoreStringResources.Step_BackupUpThis, databaseName));

                    using (var connection = Win911Connection)
                    {
                        connection.Open();

                        // Database names cannot be SQL parameters, so the name is bracket-quoted
                        // while the file path goes in as @disk.
                        using (var command = new SqlCommand($"BACKUP DATABASE {QuoteName(databaseName)} TO DISK = @disk", connection))
                        {
                            command.Parameters.AddWithValue("@disk", backupDatabaseFile);
                            await command.ExecuteNonQueryAsync();
                        }
                    }
                }

                CurrentStepMessage(BackupRestoreStringResources.Step_CreatingZip);
                string zipFile = ZipManager.CreateBackupZipFile(backupFolder, LogicalSystem);
                CurrentStepMessage(BackupRestoreStringResources.Step_CleaningTemp);
                // Only reached after the zip is built; on an exception the temp files stay until
                // the next backup's initial cleanup.
                ZipManager.CleanupTempDirectory(backupFolder);
                return new Result(true, zipFile);
            }
            catch (Exception e)
            {
                Logger.WriteLogEntry(e.ToString());
                return new Result(false, e.Message);
            }
        }

        /// <summary>
        /// Requires Win911Databases from HasWin911Databases. Matching ignores the logical system
        /// prefix and case and compares only the module, the last dot segment: archive "A.X.Alarm",
        /// "A.X.Report" against target "B.Y.Alarm" lists "Report" as present only in the archive,
        /// and a target module absent from the archive is listed the other way. Any difference in
        /// either direction returns false with a combined message; otherwise it returns true.
        /// </summary>
        public static Result DoesBackupMatchTarget(string backupFile, string backupFolder)
        {
            Logger.WriteLogEntry("Comparing backup archive to target SQL instance");

            BackupDatabases = ZipManager.GetBackupDatabaseNames(backupFile, backupFolder);
            var backupDatabasesModules = BackupDatabases.Select(f => f.Split('.').Last()).ToList();
            var win911DatabasesModules = Win911Databases.Select(f => f.Split('.').Last()).ToList();

            var extraSQLDBS = backupDatabasesModules.Where(b => !win911DatabasesModules.Any(w => w.Equals(b, StringComparison.OrdinalIgnoreCase))).ToList();
            var extraBackupDBS = win911DatabasesModules.Where(b => !backupDatabasesModules.Any(w => w.Equals(b, StringComparison.OrdinalIgnoreCase))).ToList();
            if (extraSQLDBS.Any() || extraBackupDBS.Any())
            {
                Logger.WriteLogEntry($"Extra SQL Databases: {string.Join(", ", extraSQLDBS)}. Extra archive databases {string.Join(",", extraBackupDBS)}");
                string errorMessage = BackupRestoreStringResources.Error_DatabaseMissmatch;
                foreach (var extraSQLDB in extraSQLDBS)
                    errorMessage += string.Format(BackupRestoreStringResources.Warning_ThisDoesNotExistInThat, extraSQLDB, DataSource);
                foreach (var extraBackupDB in extraBackupDBS)
                    errorMessage += string.Format(BackupRestoreStringResources.Warning_ThisNotInBackup, extraBackupDB);
                errorMessage += BackupRestoreStringResources.Warning_DatabaseInvalidContinue;
                return new Result(false, errorMessage);
            }
            Logger.WriteLogEntry("Backup archive matches target SQL instance");
            return new Result(true);
        }

        /// <summary>
        /// Compares the text before the first dot of the first archive database and of the first
        /// target database, ignoring case. Both lists must be set and non-empty, because First
        /// throws otherwise.
        /// </summary>
        public static bool DoLogicalSystemNamesMatch()
        {
            string backupLogicalSystem = BackupDatabases.First().Split('.').First();
            string targetLogicalSystem = Win911Databases.First().Split('.').First();
            return string.Equals(backupLogicalSystem, targetLogicalSystem, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Restores each archive database from its .bak in the temp directory over the target
        /// database with the same module, skipping modules the target lacks. Any exception stops
        /// the loop and is logged and returned as the message, so databases restored before it stay
        /// restored.
        /// </summary>
        public static async Task<Result> BeginRestore(string backupFolder, CancellationTokenSource cancellationTokenSource)
        {
            try
            {
                Logger.WriteLogEntry("Starting SQL Restore");

                // The token lets a cancel also abort the running SQL commands, not only the next
                // loop pass.
                var token = cancellationTokenSource?.Token ?? CancellationToken.None;
                foreach (string backupDatabase in BackupDatabases)
                {
                    if (cancellationTokenSource?.IsCancellationRequested ?? false)
                    {
                        Logger.WriteLogEntry("SQL Restore Canceled");
                        return new Result();
                    }

                    string backupDatabaseFile = $"{ZipManager.GetWin911TempDirectory(backupFolder)}\\{backupDatabase}.bak";
                    var backupModule = backupDatabase.Split('.').Last();
                    var targetDatabase = Win911Databases.FirstOrDefault(d => d.Split('.').Last().Equals(backupModule, StringComparison.OrdinalIgnoreCase));

                    if (string.IsNullOrWhiteSpace(targetDatabase))
                    {
                        Logger.WriteLogEntry($"Skipping restore of {backupDatabase} due to not existing on target SQL server");
                        continue;
                    }

                    Logger.WriteLogEntry($"Restoring {backupDatabase} to {targetDatabase} using {backupDatabaseFile}");
                    CurrentStepMessage(string.Format(BackupRestoreStringResources.Step_RestoringThis, targetDatabase));

                    using (var connection = Win911Connection)
                    {
                        connection.Open();

                        using (var command = new SqlCommand($"USE [master]", connection))
                            await command.ExecuteNonQueryAsync(token);

                        // Single-user mode with immediate rollback disconnects other sessions so
                        // the restore can take exclusive access to the database.
                        using (var command = new SqlCommand($"ALTER DATABASE {QuoteName(targetDatabase)} SET SINGLE_USER WITH ROLLBACK IMMEDIATE", connection))
                            await command.ExecuteNonQueryAsync(token);

                        try
                        {
                            // REPLACE allows overwriting the existing database even when the
                            // backup came from a differently named one, and STATS = 5 reports
                            // progress every five percent.
                            using (var command = new SqlCommand($"RESTORE DATABASE {QuoteName(targetDatabase)} FROM  DISK = @disk WITH  FILE = 1,  NOUNLOAD,  REPLACE,  STATS = 5", connection))
                            {
                                command.Parameters.AddWithValue("@disk", backupDatabaseFile);
                                await command.ExecuteNonQueryAsync(token);
                            }
                        }
                        finally
                        {
                            // Runs in finally and without the token, so a cancel cannot abort this
                            // reset after a failed or cancelled restore.
                            using (var command = new SqlCommand($"ALTER DATABASE {QuoteName(targetDatabase)} SET MULTI_USER", connection))
                                await command.ExecuteNonQueryAsync();
                        }
                    }
                }
                Logger.WriteLogEntry("Completed SQL Restore");
                return new Result(true);
            }
            catch (Exception e)
            {
                Logger.WriteLogEntry($"SQL Restore failed. Error: {e}");
                return new Result(false, e.Message);
            }
        }

        /// <summary>
        /// When set, step messages go to this view model instead of the console.
        /// </summary>
        public static BackupRestoreViewModel viewModel { get; set; }

        /// <summary>
        /// With a view model, the update is marshalled through the dispatcher of the calling
        /// thread; without one, the text is written to the console.
        /// </summary>
        private static void CurrentStepMessage(string message)
        {
            if (viewModel != null)
                Dispatcher.CurrentDispatcher.Invoke(() => viewModel.CurrentStepMessage = message);
            else
                Console.WriteLine(message);
        }

        /// <summary>
        /// Brackets an identifier and doubles any closing bracket inside it, so "a]b" becomes
        /// "[a]]b]".
        /// </summary>
        private static string QuoteName(string name) => $"[{name.Replace("]", "]]")}]";
    }
}
