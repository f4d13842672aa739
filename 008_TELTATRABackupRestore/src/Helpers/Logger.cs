/*
 * Appends timestamped lines to a log file in the temp folder, opening and closing the file on
 * every call.
 */
using System.IO;

namespace TELTATRA.BackupRestore.Helpers
{
    public static class Logger
    {
        public static string LogFilePath { get; set; } = Path.GetTempPath() + @"TELTATRA Backup Restore.log";
        public static void WriteLogEntry(string entry)
        {
            using (var w = File.AppendText(LogFilePath))
            {
                // An empty entry writes a blank line without a timestamp; a null entry throws
                // here.
                if(entry.Length == 0)
                {
                    w.WriteLine("");
                }
                else
                {
                    w.WriteLine("{0} - {1}",System.DateTime.Now.ToString("O"), entry);
                }
            }
        }
    }
}
