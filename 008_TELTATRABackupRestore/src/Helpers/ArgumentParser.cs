/*
 * Parses the process command line into lowercase flag/value pairs. It requires a backup folder
 * (-f) and a SQL instance (-s), optionally takes a logical system (-l), and then runs an
 * unattended backup through SqlManager. HandleArguments fills the shared static dictionary and
 * fields, VerifyArguments reads them, and StartBackup checks the folder, SQL permissions and
 * databases before backing up. Every finished backup attempt and every failed check ends the
 * process through Environment.Exit, with exit code 0 only on success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRA.BackupRestore.Helpers;
using TELTATRA.BackupRestore.Managers;
using TELTATRA.BackupRestore.Resources;

namespace TELTATRA.BackupRestore.Helpers
{
    public static class ArgumentParser
    {
        /// <summary>
        /// Keys are flag names with their leading dashes removed and lowercased; a flag given
        /// without a value maps to an empty string.
        /// </summary>
        private static Dictionary<string, string> ArgumentPairs = new Dictionary<string, string>();
        private static string BackupFolder;
        private static string SqlInstance;
        private static string LogicalSystem;


        private static string[] Args { get; set; }
        public static async Task HandleArguments()
        {
            try
            {
                // Element 0 is the executable path, so it is paired too. With "app.exe -f D:\B -s
                // SQL1", i=0 sees "-f" next, so it stores the exe path with an empty value and
                // steps back to -1. The loop then resumes at i=1 and stores f=D:\B, then s=SQL1.
                Args = Environment.GetCommandLineArgs();
                Logger.WriteLogEntry("Command line arguments received: " + string.Join(" ", Args));
                for(int i = 0; i < Args.Length; i += 2)
                {
                    if(Args.Length == (i + 1) || Args[i+1].StartsWith("-"))
                    {
                        // Dictionary.Add throws on a repeated flag, such as -f given twice, and
                        // the catch below turns that into exit code 1.
                        ArgumentPairs.Add(Args[i].TrimStart(new char[] { '-' }).ToLower(), "");
                        i -= 1;
                    }
                    if (i >= 0 && Args.Length >= (i+1) && !Args[i + 1].StartsWith("-"))
                    {
                        ArgumentPairs.Add(Args[i].TrimStart(new char[] { '-' }).ToLower(), Args[i + 1]);
                    }
                }
                await VerifyArguments();

            }
            catch(Exception e)
            {
                Logger.WriteLogEntry(e.ToString());
                System.Environment.Exit(1);
            }
        }

        private static async Task VerifyArguments()
        {
            if (ArgumentPairs.ContainsKey("f") && !string.IsNullOrEmpty(ArgumentPairs["f"]))
            {
                ArgumentPairs.TryGetValue("f", out BackupFolder);

                if (ArgumentPairs.ContainsKey("s") && !string.IsNullOrEmpty(ArgumentPairs["s"]))
                {
                    ArgumentPairs.TryGetValue("s", out SqlInstance);

                    if(ArgumentPairs.ContainsKey("l") && !string.IsNullOrEmpty(ArgumentPairs["l"]))
                    {
                        ArgumentPairs.TryGetValue("l", out LogicalSystem);
                    }

                    // Reached only when both -f and -s carry values; LogicalSystem stays null when
                    // -l is absent or empty.
                    await StartBackup();
                }
                else
                {
                    Logger.WriteLogEntry("Please specify SQL Server instance with -s <target>");
                }
            }
            else
            {
                Logger.WriteLogEntry("Please specify backup folder with -f <path>");
            }
        }

        private static async Task StartBackup()
        {
            Logger.WriteLogEntry("Starting Backup Checks");
            Logger.WriteLogEntry("SQL Instance target: " + SqlInstance + " Backup folder: " + BackupFolder);

            if (!System.IO.Directory.Exists(BackupFolder)) { Logger.WriteLogEntry("Backup folder does not exist."); System.Environment.Exit(1); }
            if (! await SqlManager.SetInstanceAndCheckPermissions(SqlInstance)) { Logger.WriteLogEntry(BackupRestoreStringResources.Error_SqlPermission); System.Environment.Exit(1); }
            if (! await SqlManager.HasWin911Databases(LogicalSystem)) { Logger.WriteLogEntry(string.Format(BackupRestoreStringResources.Error_NoWin911Databases, SqlInstance)); System.Environment.Exit(1); }

            var result = await SqlManager.BeginBackup(BackupFolder, null);
            if (result.Success)
            {
                Logger.WriteLogEntry("Backup Completed.");
                System.Environment.Exit(0);
            }
            else
            {
                Logger.WriteLogEntry("Backup Failed.");
                System.Environment.Exit(1);
            }


        }
    }
}
