/*
 * Lazily opens one LiteDB connection to ControlCenter.db under the common application data folder
 * and gives that same instance to every caller. On the first read of ControlCenterDatabase, done
 * under a lock, it creates the folder if needed and opens the database. If the open fails, it
 * retries once after a second. Later reads return the stored instance. The connection string opens
 * the file in shared mode with upgrade enabled.
 */
using System;
using LiteDB;
using System.IO;
using System.Threading;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    public static class DatabaseProvider
    {
        public static string RepositoryDirectory { get; }

        public static string RepositoryPath { get; }

        static DatabaseProvider()
        {
            // The path is joined with backslashes, so it uses Windows-style separators.
            RepositoryDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TELTATRA Software\Control Center";
            RepositoryPath = "Filename=" + RepositoryDirectory + @"\ControlCenter.db; Connection=shared; upgrade=true";

            _dbCreationLock = new object();
        }

        private static object _dbCreationLock;
        private static LiteDatabase _controlCenterDatabase;

        public static LiteDatabase ControlCenterDatabase
        { 
            get
            {
                lock (_dbCreationLock)
                {
                    // The lock stops two threads from opening the file at the same time. If both
                    // attempts fail, null is stored, so the next read tries again, and callers get
                    // null until an open succeeds.
                    return _controlCenterDatabase ??= InitializeDatabase();
                }
            }
            private set => _controlCenterDatabase = value;
        }
        

        private static LiteDatabase InitializeDatabase()
        {
            CreateRepositoryDirectoryIfNotExist();
            try
            {
                return new LiteDatabase(RepositoryPath);
            }
            catch (Exception)
            {
                try
                {
                    //we try one more time after a short delay for the very very very rare case when 
                    //two concurrent applications try to lock the DB file at once
                    Thread.Sleep(1000); 
                    return new LiteDatabase(RepositoryPath);
                }
                catch (Exception exeption)
                {
                    Logger.LogException(exeption, LogLevel.Error, "Error creating Control Center Database connection. Please ensure DB file is not being used by another process and the appropriate read/write permissions are set.");
                }
            }

            // Reached only after both attempts have failed and the error has been logged.
            return null;
        }

        private static void CreateRepositoryDirectoryIfNotExist()
        {
            try
            {
                // A failure to create the folder is logged and swallowed, and the open attempt
                // still runs afterwards.
                if (!Directory.Exists(RepositoryDirectory))
                {
                    Directory.CreateDirectory(RepositoryDirectory);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }
    }
}
