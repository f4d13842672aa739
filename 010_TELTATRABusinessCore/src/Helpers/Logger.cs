/*
 * Process-wide logger of the BusinessCore (RuntimeLogger wraps it for ILogger users). It filters
 * entries by the configured LoggingLevel, replaces registered secret strings with a label, names the
 * class and method found by walking the stack, and writes to the debug console, the console, the
 * Windows event log and a size-capped text file. Settings come from the application's appSettings:
 * loggingFlags, logSinks, logMessageHeader/Footer, logName/logMachine/logSource, LogFileName and
 * LogFileMaxSize. Every public overload funnels into Log(type, level, eventId, message).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// All settings are read once by the static constructor and are not read again. Later the sinks
    /// can only be narrowed, never widened.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Stack level and event id used for exceptions that occur in background operations.
        /// </summary>
        public const int Operational = 0;
        public const int Background = 901;

        /// <summary>
        /// Counts the frames between the stack capture and the core Log: ConstructLogMessage (frame
        /// 0), DoLog (1) and Log (2). A caller's externalStackLevel of 0 therefore lands on frame
        /// 3, the method that called the core Log.
        /// </summary>
        private const int INTERNAL_STACK_LEVEL = 3;

        /// <summary>
        /// Strings to hide in entries. The add and remove methods, and Log while copying the list,
        /// all lock on the list itself.
        /// </summary>
        private static readonly List<string> RedactedItemCollection = new List<string>();
        private static readonly object _logFileLock = new object();
        private static readonly EventLog _log;
        private static readonly string _logFileName;
        private static LoggingLevel _loggingLevels;
        /// <summary>
        /// Besides the static initialization, only DisableLogSink changes this, when the event log
        /// or file sink fails to start.
        /// </summary>
        private static LogSinks _logSinks;
        private static string _messageHeader;
        private static string _messageFooter;
        private static int _logFileMaxSize;

        static Logger()
        {
            // Must run first: the event log and file initializers check the sink flags it sets.
            InitializeLogFlags();
            InitializeEventLog(out Exception eventLogInitError, out _log);
            InitializeLogFile(out Exception logFileInitError, out _logFileName);

            // Setup errors are logged only after both initializers finish, so they go to the sinks
            // that did start. A sink that failed has already disabled itself.
            if (eventLogInitError != null)
            {
                LogException(eventLogInitError);
            }

            if (logFileInitError != null)
            {
                LogException(logFileInitError);
            }
        }

        public static void AddToRedactedList(string redactedItem)
        {
            lock (RedactedItemCollection)
            {
                // Null, empty and already-listed strings are ignored, so each item appears at most
                // once and a single Remove clears it.
                if (!string.IsNullOrEmpty(redactedItem) && !RedactedItemCollection.Contains(redactedItem))
                {
                    RedactedItemCollection.Add(redactedItem);
                }
            }
        }

        public static void RemoveFromRedactedList(string redactedItem)
        {
            lock (RedactedItemCollection)
            {
                RedactedItemCollection.Remove(redactedItem);
            }
        }

        public static void LogInformation(string message) =>
            Log(LogType.Information, 2, 0, message);

        public static void Log(LogType type, string message) =>
            Log(type, 2, 0, message);

        public static void Log(LogType type, int externalStackLevel, string message) =>
            Log(type, externalStackLevel.SafeIncrement().SafeIncrement(), 0, message);

        public static void Log(LogType type, int externalStackLevel, string messageFormat, params object[] args) =>
            Log(type, externalStackLevel.SafeIncrement().SafeIncrement(), 0, messageFormat, args);

        public static void Log(LogType type, int externalStackLevel, int eventId, string messageFormat, params object[] args)
        {
            Log(type, externalStackLevel.SafeIncrement().SafeIncrement(), eventId, Format(messageFormat, args));
        }

        /// <summary>
        /// Core that every overload reaches: filter by type, hide registered strings, then build
        /// the entry and write it to the sinks.
        /// </summary>
        public static void Log(LogType type, int externalStackLevel, int eventId, string message)
        {
            // Filtered-out entries return before any redaction or stack walking, so a disabled
            // level costs only a flag test.
            if (!CanLogType(type))
            {
                return;
            }

            try
            {
                string[] redactedItems;
                lock (RedactedItemCollection)
                {
                    // The list is copied under the lock so that writing to the sinks happens
                    // without holding it, and concurrent add or remove calls cannot change it
                    // during the loop.
                    redactedItems = RedactedItemCollection.ToArray();
                }

                foreach (var redactedItem in redactedItems.Where(item => !string.IsNullOrEmpty(item)))
                {
                    if (message.IndexOf(redactedItem, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Each registered string found in the message is replaced with the
                        // displayed-password label before any sink sees the text.
                        message = message.Replace(redactedItem, StringResources.Label_DisplayedPassword);
                    }
                }

                DoLog(type, externalStackLevel, message, eventId);
            }
            catch (Exception ex)
            {
                // An Error entry that cannot be written is rethrown, so the caller learns it was lost.
                if (type == LogType.Error)
                {
                    throw new Exception("Failed to Log Error message. " + Environment.NewLine + " [" + message + "]", ex);
                }
            }
        }

        public static void Log(LogType type, int externalStackLevel, LogCategory category, string message) =>
            Log(type, externalStackLevel.SafeIncrement().SafeIncrement(), (int)category, message);

        /// <summary>
        /// Example: module PresentationCore, error UnableToStoreSelectedFilters and the message
        /// "disk full" give event id 2 and the text "PresentationCore: disk full".
        /// </summary>
        public static void Log(LogType type, Module module, Error error, string message) =>
            Log(type, 2, (int)error, module + ": " + message);

        public static void Log(LogType type, LoggingEventId eventId, string message) =>
            Log(type, 2, (int)eventId, message);

        /// <summary>
        /// Trace entries carry no text of their own; the header line naming the calling method is
        /// their content.
        /// </summary>
        public static void LogTrace(int externalStackLevel = 0) =>
            Log(LogType.Debug, externalStackLevel.SafeIncrement(), string.Empty);

        public static void LogTrace(int externalStackLevel, int eventId) =>
            LogTrace(externalStackLevel.SafeIncrement(), eventId, string.Empty);

        public static void LogTrace(int externalStackLevel, int eventId, string message) =>
            Log(LogType.Debug, externalStackLevel.SafeIncrement().SafeIncrement(), eventId, message);

        public static void LogStart(int externalStackLevel = 0) =>
            Log(LogType.Debug, externalStackLevel.SafeIncrement(), "Beginning Execution");

        public static void LogFinish(int externalStackLevel = 0) =>
            Log(LogType.Debug, externalStackLevel.SafeIncrement(), "Completing Execution");

        public static void LogException(Exception ex, int externalStackLevel = 0, string message = "") =>
            LogException(ex, externalStackLevel.SafeIncrement(), 0, message);

        public static void LogException(Exception ex, int externalStackLevel, int eventId) =>
            LogException(ex, externalStackLevel.SafeIncrement(), eventId, string.Empty);

        public static void LogException(Exception ex, int externalStackLevel, string messageFormat, params object[] args) =>
            LogException(ex, externalStackLevel.SafeIncrement(), 0, Format(messageFormat, args));

        public static void LogException(Exception ex, int externalStackLevel, int eventId, string messageFormat, params object[] args) =>
            LogException(ex, externalStackLevel.SafeIncrement(), eventId, Format(messageFormat, args));

        public static void LogException(Exception ex, int externalStackLevel, LogCategory category) =>
            LogException(ex, externalStackLevel.SafeIncrement(), (int)category, string.Empty);

        public static void LogException(Exception ex, Module module, Error error) =>
            LogException(ex, 1, (int)error, module.ToString());

        public static void LogException(Exception ex, string comment) =>
            LogException(ex, 1, 0, comment);

        public static void LogException(Exception ex, LogLevel level, string message) =>
            LogException(ex, 1, 0, message);

        public static void LogException(Exception ex, LoggingEventId eventId, string message) =>
            LogException(ex, 1, (int)eventId, message);

        public static void LogException(Exception ex, WIN911ExceptionReason reason, string message) =>
            LogException(ex, 1, (int)reason, message);

        public static void LogException(Exception ex, int externalStackLevel, int eventId, string message)
        {
            // A null exception writes nothing.
            if (ex == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(message))
            {
                message += Environment.NewLine;
            }

            // int.MaxValue is reset to 0 so that the increment below cannot overflow.
            if (externalStackLevel == int.MaxValue)
            {
                externalStackLevel = 0;
            }

            // The exception's debug text follows the caller's message on a new line. An empty
            // message adds no blank line.
            message += ex.ToDebugString();

            // Every exception is written as an Error entry, whichever overload was used. This
            // makes it subject to the rethrow rule in Log.
            Log(LogType.Error, ++externalStackLevel, eventId, message);
        }

        /// <summary>
        /// Formats a message; when format and arguments do not match, the raw format is kept and
        /// an entry with event id 912 records the failure.
        /// </summary>
        private static string Format(string messageFormat, object[] args)
        {
            try
            {
                return string.Format(messageFormat, args);
            }
            catch (Exception)
            {
                // messageFormat is passed here as an argument, not as the format, so this inner
                // string.Format cannot hit the same mismatch, and Format does not call itself
                // again. A null args shows an empty count.
                Log(LogType.Important, 0, 912, string.Format("String format exception for {0} with args {1}", messageFormat, args?.Length));
                return messageFormat;
            }
        }

        private static void DoLog(LogType type, int externalStackLevel, string message, int eventId)
        {
            var logMessage = ConstructLogMessage(type, externalStackLevel, eventId, message);

            if (string.IsNullOrEmpty(logMessage))
            {
                return;
            }

            // Each sink is tested on its own flag, so several can be on at once. The event log and
            // file tests are inside their writers.
            if (_logSinks.HasFlag(LogSinks.LogToDebugConsole))
            {
                Debug.WriteLine(logMessage);
            }

            if (_logSinks.HasFlag(LogSinks.LogToConsole))
            {
                Console.WriteLine(logMessage);
            }

            WriteToEventLog(logMessage, type, eventId);
            WriteToLogFile(logMessage);
        }

        private static string ConstructLogMessage(LogType type, int externalStackLevel, int eventId, string message)
        {
            var builtMessage = string.Empty;

            // A negative level skips the stack lookup and leads to the timestamp form below.
            if (externalStackLevel >= 0)
            {
                // Example: a method M that calls the core Log directly with level 0 reads frame 0
                // + 3 = 3, which is M itself.
                externalStackLevel += INTERNAL_STACK_LEVEL;

                try
                {
                    var stackTrace = new StackTrace();
                    var method = stackTrace.GetFrame(externalStackLevel)?.GetMethod();

                    if (method != null)
                    {
                        // The first header line has the form "ClassName.MethodName:". A method
                        // with no reflected type shows "null".
                        builtMessage = (method.ReflectedType?.Name ?? "null") + "." + method.Name + ":" + Environment.NewLine;
                    }

                    // Compiler-generated frames and frames outside TELTATRA are followed up to the
                    // nearest TELTATRA caller, which is added as a second line.
                    if (method != null && !IsTeltatraFrame(method))
                    {
                        do
                        {
                            // The walk stops at the first TELTATRA frame, a missing frame, the end
                            // of the stack, or index 300.
                            externalStackLevel = externalStackLevel.SafeIncrement();
                            method = stackTrace.GetFrame(externalStackLevel)?.GetMethod();
                        }
                        while (method != null && !IsTeltatraFrame(method) && stackTrace.FrameCount > externalStackLevel && externalStackLevel < 300);

                        if (method != null)
                        {
                            builtMessage += (method.ReflectedType?.Name ?? "null") + "." + method.Name + ":" + Environment.NewLine;
                        }
                    }

                    builtMessage += message;
                }
                catch (Exception)
                {
                    // A failed stack lookup clears the text so the timestamp form below is used,
                    // and the entry is still written.
                    builtMessage = string.Empty;
                }
            }

            if (string.IsNullOrEmpty(builtMessage))
            {
                // Local short time, a dash, then the message, without any caller line.
                builtMessage = DateTime.Now.ToShortTimeString() + " - " + message;
            }

            // Layout: header, "***** ERROR *****", a line "Event: 2", the caller lines or
            // timestamp form with the message, then the footer. With no header setting, the header
            // is a line of forty asterisks.
            return string.Format("{4}***** {1} *****{0}Event: {3}{0}{2}{5}", Environment.NewLine, type.ToString().ToUpper(), builtMessage, eventId, _messageHeader, _messageFooter);
        }

        /// <summary>
        /// A frame counts as TELTATRA when its class name does not start with "&lt;"
        /// (compiler-generated classes for lambdas and async methods) and its namespace starts with
        /// TELTATRA in any case. A frame with no reflected type or namespace also counts.
        /// </summary>
        private static bool IsTeltatraFrame(MethodBase method) =>
            method.ReflectedType?.Name?.StartsWith("<", StringComparison.Ordinal) != true &&
            method.ReflectedType?.Namespace?.StartsWith("TELTATRA", StringComparison.OrdinalIgnoreCase) != false;

        /// <summary>
        /// Each LogType is tested as the LoggingLevel flag of the same number, so the two enums
        /// must keep matching values.
        /// </summary>
        private static bool CanLogType(LogType type) => _loggingLevels.HasFlag((LoggingLevel)type);

        private static void WriteToEventLog(string logMessage, LogType type, int eventId)
        {
            if (!_logSinks.HasFlag(LogSinks.LogToEventLog) || _log == null)
            {
                return;
            }

            // The event log takes entries of up to 32K.
            if (logMessage.Length > 20000)
            {
                logMessage = logMessage.Substring(0, 19999) + "!";
            }

            // Types above 4 are written as Information. Lower values are cast directly to
            // EventLogEntryType, where Error is 1, Warning 2 and Information 4.
            _log.WriteEntry(logMessage, (int)type > 4 ? EventLogEntryType.Information : (EventLogEntryType)type, eventId);
        }

        private static void WriteToLogFile(string message)
        {
            if (!_logSinks.HasFlag(LogSinks.LogToFile))
            {
                return;
            }

            // The lock makes each append and its trim one step for all threads of this process.
            // The file is reopened for every entry.
            lock (_logFileLock)
            {
                using (var sw = File.AppendText(_logFileName))
                {
                    sw.WriteLine(message);
                }

                TrimLogFile();
            }
        }

        /// <summary>
        /// Keeps only the newest LogFileMaxSize bytes of the log file.
        /// </summary>
        private static void TrimLogFile()
        {
            // A cap of zero or less, or a file within the cap, leaves the file as it is.
            if (_logFileMaxSize <= 0 || new FileInfo(_logFileName).Length <= _logFileMaxSize)
            {
                return;
            }

            string fileContents;

            using (var sr = new StreamReader(_logFileName))
            {
                // Example: with the default cap of 1048510, a file of 1048600 bytes is read from
                // 1048510 bytes before its end. This drops the oldest 90 bytes, and the rest is
                // written back.
                sr.BaseStream.Seek(-_logFileMaxSize, SeekOrigin.End);
                fileContents = sr.ReadToEnd();
            }

            File.WriteAllText(_logFileName, fileContents);
        }

        private static bool TryGetSetting(string settingName, out string result)
        {
            result = ConfigurationData.GetAppSetting(settingName);
            // A missing or empty setting counts as absent, so callers fall back to their default.
            return !string.IsNullOrEmpty(result);
        }

        /// <summary>
        /// OR then XOR clears the bits whether or not they were set. Example: removing 0100 from
        /// 0111 gives 0111 ^ 0100 = 0011, and removing it from 0011 gives (0011 | 0100) ^ 0100 =
        /// 0011.
        /// </summary>
        private static void DisableLogSink(LogSinks unsink) =>
            _logSinks = (_logSinks | unsink) ^ unsink;

        private static void InitializeLogFlags()
        {
            // A missing or unparsable loggingFlags falls back to LoggingLevel.Default. Unlike
            // logSinks, this parse is case-sensitive.
            if (!Enum.TryParse(ConfigurationData.GetAppSetting("loggingFlags"), out _loggingLevels))
            {
                _loggingLevels = LoggingLevel.Default;
            }

            // With levels None, every sink is off, the header and footer stay unset, and the event
            // log and file initializers return at once.
            if (_loggingLevels == LoggingLevel.None)
            {
                _logSinks = LogSinks.None;
                return;
            }

            // Parsed without regard to case, and may list several flags separated by commas. A
            // missing or unparsable value gives LogSinks.Default.
            _logSinks = TryGetSetting("logSinks", out var sinkSetting) && Enum.TryParse(sinkSetting, true, out LogSinks sinks)
                ? sinks
                : LogSinks.Default;

            _messageHeader = TryGetSetting("logMessageHeader", out var header)
                ? header + Environment.NewLine
                : "****************************************" + Environment.NewLine;

            _messageFooter = TryGetSetting("logMessageFooter", out var footer)
                ? Environment.NewLine + footer
                : Environment.NewLine;
        }

        private static void InitializeEventLog(out Exception error, out EventLog log)
        {
            error = null;
            log = null;

            if (!_logSinks.HasFlag(LogSinks.LogToEventLog))
            {
                return;
            }

            try
            {
                // Defaults are the log "TELTATRA" on the local machine "." with the source
                // "TELTATRA Module".
                if (!TryGetSetting("logName", out var logName))
                {
                    logName = "TELTATRA";
                }

                if (!TryGetSetting("logMachine", out var logMachine))
                {
                    logMachine = ".";
                }

                if (!TryGetSetting("logSource", out var logSource))
                {
                    logSource = "TELTATRA Module";
                }

                // The source is registered on first use. Any failure in this block disables the
                // event log sink and is reported by the static constructor.
                if (!EventLog.SourceExists(logSource))
                {
                    EventLog.CreateEventSource(logSource, logName);
                }

                log = new EventLog(logName, logMachine, logSource);
            }
            catch (Exception ex)
            {
                error = ex;
                DisableLogSink(LogSinks.LogToEventLog);
            }
        }

        private static void InitializeLogFile(out Exception error, out string logFile)
        {
            error = null;
            logFile = string.Empty;

            if (!_logSinks.HasFlag(LogSinks.LogToFile))
            {
                return;
            }

            if (!TryGetSetting("LogFileName", out var logFileStr))
            {
                logFileStr = "TELTATRALog.txt";
            }

            if (!TryGetSetting("LogFileMaxSize", out var fileMaxSize))
            {
                // The default cap is 1048510 bytes. An unparsable value becomes 0 below, which
                // turns trimming off.
                fileMaxSize = "1048510";
            }

            if (!int.TryParse(fileMaxSize, out _logFileMaxSize))
            {
                _logFileMaxSize = 0;
            }

            // A blank file name disables the file sink without reporting an error.
            if (string.IsNullOrWhiteSpace(logFileStr))
            {
                DisableLogSink(LogSinks.LogToFile);
                return;
            }

            try
            {
                // A bare file name is placed in the parent of the folder that holds this assembly.
                if (string.IsNullOrWhiteSpace(Path.GetDirectoryName(logFileStr)))
                {
                    var assemblyFolder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                    logFileStr = Path.Combine(Directory.GetParent(assemblyFolder).FullName, logFileStr);
                }

                if (!Path.HasExtension(logFileStr))
                {
                    // Example: "Logs\TELTATRALog" becomes "Logs\TELTATRALog.txt".
                    logFileStr = Path.ChangeExtension(logFileStr, ".txt");
                }

                Directory.CreateDirectory(Path.GetDirectoryName(logFileStr));

                // The file is opened once, only to prove it can be read, written and sought, then
                // closed. The path is kept only if this succeeds.
                using (var fs = new FileStream(logFileStr, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
                {
                    if (!fs.CanRead || !fs.CanWrite || !fs.CanSeek)
                    {
                        throw new ArgumentException("The specified log file must be readable, writable and seekable.", nameof(logFile));
                    }
                }

                logFile = logFileStr;
            }
            catch (Exception ex)
            {
                error = ex;
                // On any failure the file sink is turned off and the path stays empty.
                DisableLogSink(LogSinks.LogToFile);
            }
        }
    }
}
