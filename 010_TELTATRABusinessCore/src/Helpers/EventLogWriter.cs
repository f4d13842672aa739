/*
 * Appends timestamped text lines to a fixed file in the temp folder through one shared instance
 * that is created on first use. Any write error is swallowed, so logging never throws to the
 * caller.
 */
using System;
using System.IO;
using System.Linq;

namespace TELTATRA.BusinessCore.Helpers
{
    public class EventLogWriter
    {
        private static volatile EventLogWriter _logger;
        private static readonly object _lockObject = new object();

        private EventLogWriter() { }

        public static EventLogWriter Singleton
        {
            get
            {
                // The lock is taken on every access, so only one instance is ever created even
                // when threads race.
                lock (_lockObject)
                {
                    if (_logger == null)
                    {
                        _logger = new EventLogWriter();
                    }
                }

                return _logger;
            }
        }

        public void WriteInformationToLog(string message, string assembly = "")
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(assembly))
            {
                // Each line holds a round-trip ISO 8601 local timestamp, a tab, the source, two
                // tabs and then the message. The source is the current directory when no assembly
                // is given.
                message = DateTime.Now.ToString("O") + "\t" + Environment.CurrentDirectory + "\t\t" + message;
            }
            else
            {
                message = DateTime.Now.ToString("O") + "\t" + assembly + "\t\t" + message;
            }

            var logPath = Path.GetTempPath();

            if (string.IsNullOrWhiteSpace(logPath))
            {
                // When the temp path is blank, this falls back to the Temp folder under the user
                // profile.
                logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    @"AppData\Local\Temp");
            }

            logPath = Path.Combine(logPath, "LogDatabaseInitializer.txt");

            try
            {
                // The shared lock puts writes from this process in sequence. FileShare.ReadWrite
                // lets other processes keep the file open in the meantime.
                lock (_lockObject)
                {
                    using (var stream = File.Open(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    {
                        using (var writer = new StreamWriter(stream))
                        {
                            writer.WriteLine(message);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
