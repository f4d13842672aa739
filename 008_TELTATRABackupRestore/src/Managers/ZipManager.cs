/*
 * Manages a fixed-named working subfolder inside the chosen backup folder, and zips or unzips
 * backups through it. CreateBackupZipFile archives that subfolder into a timestamped zip beside
 * it. GetBackupDatabaseNames empties the subfolder, extracts a backup zip into it and lists the
 * .bak files found. Every method derives the same subfolder path from the backup folder, so
 * CleanupTempDirectory removes exactly what GetWin911TempDirectory creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using TELTATRA.BackupRestore.Helpers;

namespace TELTATRA.BackupRestore.Managers
{
    public static class ZipManager
    {
        /// <summary>
        /// Trims whitespace and trailing backslashes before appending the subfolder name, so
        /// "D:\Backups\ " and "D:\Backups" give the same path.
        /// </summary>
        private static string GetWin911TempDirectoryPath(string backupFolder) =>
            $"{backupFolder.Trim().TrimEnd(new[] {'\\'})}\\TELTATRA";

        public static string GetWin911TempDirectory(string backupFolder)
        {
            var temporaryDirectoryPath = GetWin911TempDirectoryPath(backupFolder);

            // An existing folder is returned as it is, and no permissions are reapplied.
            if (Directory.Exists(temporaryDirectoryPath))
                return temporaryDirectoryPath;

            // Local paths get an explicit ACL that grants the service SID and the current user
            // read, write, append, attribute, execute, delete and read-permission rights,
            // inherited by subfolders and files. Paths starting with \\ are created with default
            // permissions.
            if (!backupFolder.Trim().StartsWith("\\\\"))
            {
                var directorySecurity = new DirectorySecurity();

                var allowedAccounts = new List<SecurityIdentifier> { new SecurityIdentifier(WellKnownSidType.ServiceSid, null) };
                try { allowedAccounts.Add(WindowsIdentity.GetCurrent().User); }
                catch (NotImplementedException) { } // Mono has no Windows user SID

                foreach (var account in allowedAccounts)
                directorySecurity.AddAccessRule(
                    new FileSystemAccessRule(account,
                        FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData |
                        FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile |
                        FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete |
                        FileSystemRights.ReadPermissions | FileSystemRights.Synchronize, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None, AccessControlType.Allow));
                Directory.CreateDirectory(temporaryDirectoryPath, directorySecurity);
            }
            else
            {
                Directory.CreateDirectory(temporaryDirectoryPath);
            }

            Logger.WriteLogEntry("Temp folder created at " + temporaryDirectoryPath);
            return temporaryDirectoryPath;
        }

        public static void CleanupTempDirectory(string backupFolder)
        {
            var temporaryDirectoryPath = GetWin911TempDirectoryPath(backupFolder);
            if (!Directory.Exists(temporaryDirectoryPath))
                return;

            Logger.WriteLogEntry("Deleting temp folder " + temporaryDirectoryPath);

            Directory.Delete(temporaryDirectoryPath, true);
        }


        public static string CreateBackupZipFile(string backupFolder, string logicalSystem)
        {
            // The zip is saved in the backup folder itself, outside the subfolder being archived,
            // and is named with the logical system and a local timestamp to the second.
            // CreateFromDirectory throws if that file already exists, for example after two
            // backups in the same second.
            var savePath = $@"{backupFolder}\TELTATRA Backup-{logicalSystem}-{DateTime.Now:yyyyMMddHHmmss}.zip";
            Logger.WriteLogEntry("Creating zip file at " + savePath);
            ZipFile.CreateFromDirectory(GetWin911TempDirectory(backupFolder), savePath);
            return savePath;
        }
        public static List<string> GetBackupDatabaseNames(string backupFile, string backupFolder)
        {
            // Emptying the subfolder first keeps .bak files from an earlier extraction out of the
            // result.
            CleanupTempDirectory(backupFolder);
            var directoryToExtractTo = GetWin911TempDirectory(backupFolder);


            Logger.WriteLogEntry($"Starting extraction of zip file to {directoryToExtractTo}");
            ZipFile.ExtractToDirectory(backupFile, directoryToExtractTo);

            var backupFiles = Directory.GetFiles(directoryToExtractTo, "*.bak", SearchOption.AllDirectories).ToList();
            // Names come from every .bak file at any depth, so sub\Alarms.bak gives "Alarms". The
            // extracted files stay in the subfolder after the method returns.
            var backupDatabases = backupFiles.Select(f => Path.GetFileNameWithoutExtension(f)).ToList();
            Logger.WriteLogEntry($"Backup files extracted:\n\t\t\t\t\t{string.Join("\n\t\t\t\t\t", backupFiles)}");
            return backupDatabases;
        }
    }
}
