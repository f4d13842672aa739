/*
 * Process-wide logger that filters entries by a configured level, replaces registered secret
 * strings with a label, prefixes the class and method found by walking the stack, and writes the
 * result to the debug console, the console, the Windows event log and a size-capped text file. The
 * static constructor reads settings first and only then opens the event log and the file, because
 * both initializers check the sink flags that InitializeLogFlags sets. A sink that fails to start
 * is switched off, and its error is logged through the sinks that remain. Every public overload
 * funnels into Log(type, level, eventId, message), which redacts the text; DoLog then builds it
 * once and hands it to each sink in turn.
 */
namespace TELTATRA.Core.WPF.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Security;
    using System.Threading;
    using TELTATRA.Core.WPF.Enumerations;
    using TELTATRA.Core.WPF.Extensions;
    using TELTATRA.Core.WPF.Resources;
    using TELTATRA.BusinessCore.Enumerations;
    using TELTATRA.BusinessCore.Extensions;
    using ConfigurationData = TELTATRA.BusinessCore.Helpers.ConfigurationData;

    /// <summary>
    /// TELTATRA Logger
    /// </summary>
#pragma warning disable CA1001 // There's protection in place for disposing of these
    public static class Logger
#pragma warning restore CA1001
    {
        /// <summary>
        /// This is a list of items that should be redacted (i.e.; passwords).  Any time one of the items in this list
        ///  is logged, it will be replaced with the displayed password label instead.
        /// </summary>
#pragma warning disable SA1600 // Protecting
        private static readonly List<string> RedactedItemCollection = new List<string>();
#pragma warning restore SA1600

        /// <summary>
        /// The minimum LogType to log (set from configuration settings)
        /// </summary>
        private static LoggingLevel _loggingLevels;

        /// <summary>
        /// Where to log to (set from configuration settings
        /// </summary>
        private static LogSinks _logSinks;

        /// <summary>
        /// The message header (written before on the message)
        /// </summary>
        private static string _messageHeader;

        /// <summary>
        /// The message footer (written after on the message)
        /// </summary>
        private static string _messageFooter;

        /// <summary>
        /// Stack level internal to the logger class
        /// </summary>
        private const int INTERNAL_STACK_LEVEL = 3;

        /// <summary>
        /// The Event Log
        /// </summary>
        private static readonly EventLog _log;

        /// <summary>
        /// The name of the log file
        /// </summary>
        private static readonly string _logFileName;

        /// <summary>
        /// The max size of the log file
        /// </summary>
        private static int _logFileMaxSize;

        /// <summary>
        /// File lock; protects log file resources
        /// </summary>
        private static readonly object _logFileLock = new object();

        /// <summary>
        /// Static constructor; initializes logger
        /// </summary>
#pragma warning disable SA1600 // Protecting
        static Logger()
#pragma warning restore SA1600
        {
            // Must run first: InitializeEventLog and InitializeLogFile decide from _logSinks
            // whether to do anything, and a None logging level leaves every sink off, so neither
            // of them touches the system.
            InitializeLogFlags();
            // _log and _logFileName are readonly, so they can only be assigned here, through out
            // parameters.
            InitializeEventLog(out Exception eventLogInitError, out _log);
            InitializeLogFile(out Exception logFileInitError, out _logFileName);

            // Errors are logged only after both initializers have run. A failing sink has already
            // been removed from _logSinks, so it is skipped while the other sinks receive the
            // report.
            if (eventLogInitError != null)
            {
                LogException(eventLogInitError);
            }

            if (logFileInitError != null)
            {
                LogException(logFileInitError);
            }
        }

        /// <summary>
        /// Adds an item to a list of items that should be redacted.
        /// This can be called as many times as necessary.
        /// </summary>
        /// <param name="redactedItem">An item that should be redacted (i.e.; passwords)</param>
        public static void AddToRedactedList(string redactedItem)
        {
            // Null, empty and already-present items are ignored, so registering the same item
            // again is harmless.
            lock (RedactedItemCollection)
            {
                if (!string.IsNullOrEmpty(redactedItem) && !RedactedItemCollection.Contains(redactedItem))
                {
                    RedactedItemCollection.Add(redactedItem);
                }
            }
        }

        /// <summary>
        /// Removes an item to a list of items that should be redacted.
        /// This can be called as many times as necessary.
        /// </summary>
        /// <param name="redactedItem">An item that should be redacted (i.e.; passwords)</param>
        public static void RemoveFromRedactedList(string redactedItem)
        {
            // List.Remove drops only the first match, which is enough because AddToRedactedList
            // never stores duplicates.
            lock (RedactedItemCollection)
            {
                if (RedactedItemCollection.Contains(redactedItem))
                {
                    RedactedItemCollection.Remove(redactedItem);
                }
            }
        }

        /// <summary>
        /// Writes a log message
        /// </summary>
        /// <param name="type">The severity of the event</param>
        /// <param name="message">The message to log</param>
        public static void Log(LogType type, string message) =>
            Log(type, 2, 0, message);

        /// <summary>
        /// The two simplest overloads hard-code level 2 rather than stepping a caller's value. The
        /// core overload passes it to DoLog unchanged, and ConstructLogMessage adds
        /// INTERNAL_STACK_LEVEL, so frame 5 of its stack trace is read.
        /// </summary>
        public static void Log(LogType type, string messageFormat, params object[] args) =>
            Log(type, 2, 0, messageFormat, args);

        /// <summary>
        /// The level is stepped twice here and twice more in the formatting overload it calls, so
        /// it takes four steps before reaching the core overload.
        /// </summary>
        public static void Log(LogType type, int externalStackLevel, string messageFormat, params object[] args) =>
            Log(type, externalStackLevel.SafeIncrement().SafeIncrement(), 0, messageFormat, args);

        public static void Log(LogType type, int externalStackLevel, int eventId, string messageFormat, params object[] args)
        {
            var message = messageFormat;
            try
            {
                // When the format string and the arguments do not match, string.Format throws. The
                // raw format string is then logged unchanged, and a separate Info entry with event
                // id 912 records the format and the argument count, which is blank when args is
                // null.
                message = string.Format(messageFormat, args);
            }
            catch (Exception)
            {
                // Resolves to the non-params string overload, so this report cannot loop back into
                // the formatting path.
                Log(LogType.Info, 0, 912, string.Format("String format exception for {0} with args {1}", messageFormat, args?.Length));
            }

            Log(type, externalStackLevel.SafeIncrement().SafeIncrement(), eventId, message);
        }

        /// <summary>
        /// Writes a log message
        /// </summary>
        /// <param name="type">The severity of the event</param>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        /// <param name="message">The content to log</param>
        public static void Log(LogType type, int externalStackLevel, string message) =>
            Log(type, externalStackLevel.SafeIncrement().SafeIncrement(), 0, message);

        public static void Log(
            LogType type,
            int externalStackLevel,
            int eventId,
            string message)
        {
            // Filtering happens before redaction and the stack walk, so a disabled type costs only
            // the flag test. Any string formatting in the calling overload has already run by this
            // point.
            if (!CanLogType(type))
            {
                return;
            }

            try
            {
                // Empty entries are skipped because string.Replace throws on an empty search
                // string.
                string[] redactedItems;
                lock (RedactedItemCollection)
                {
                    redactedItems = RedactedItemCollection.ToArray();
                }

                foreach (var redactedItem in redactedItems.Where(item => !string.IsNullOrEmpty(item)))
                {
                    if (message.Contains(redactedItem, StringComparison.OrdinalIgnoreCase))
                    {
                        // Every occurrence is replaced with the same label, so with "secret1"
                        // registered, "pw=secret1" becomes "pw=" followed by the label.
                        message = message.Replace(redactedItem, CoreStrings.Label_DisplayedPassword);
                    }
                }

                DoLog(type, externalStackLevel, message, eventId);
            }
            catch (Exception ex)
            {
                // Failures in redaction or in any sink are swallowed for every type except Error.
                // An Error entry that cannot be written is rethrown, wrapped with the
                // already-redacted text, so the caller learns that the entry was lost.
                if (type == LogType.Error)
                {
                    throw new Exception("Failed to Log Error message. " + Environment.NewLine + " [" + message + "]", ex);
                }
            }
        }

        /// <summary>
        /// Overload for logging a simple class and method
        /// </summary>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        public static void LogTrace(int externalStackLevel = 0) =>
            Log(LogType.Debug, externalStackLevel.SafeIncrement(), string.Empty);

        /// <summary>
        /// Logs that execution has started.
        /// </summary>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        public static void LogStart(int externalStackLevel = 0) =>
            Log(LogType.Debug, externalStackLevel.SafeIncrement(), "Beginning Execution");

        /// <summary>
        /// Logs that execution has completed
        /// </summary>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        public static void LogFinish(int externalStackLevel = 0) =>
            Log(LogType.Debug, externalStackLevel.SafeIncrement(), "Completing Execution");

        /// <summary>
        /// Writes an exception
        /// </summary>
        /// <param name="ex">The exception to log</param>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        public static void LogException(Exception ex, int externalStackLevel = 0) =>
            LogException(ex, externalStackLevel.SafeIncrement(), string.Empty);

        /// <summary>
        /// Each forwarding LogException overload steps the level once before passing it on.
        /// </summary>
        public static void LogException(Exception ex, int externalStackLevel, int eventId) =>
            LogException(ex, externalStackLevel.SafeIncrement(), eventId, string.Empty);

        public static void LogException(Exception ex, int externalStackLevel, string messageFormat, params object[] args) =>
            LogException(ex, externalStackLevel.SafeIncrement(), 0, messageFormat, args);

        public static void LogException(Exception ex, int externalStackLevel, int eventId, string messageFormat, params object[] args)
        {
            var message = messageFormat;
            try
            {
                message = string.Format(messageFormat, args);
            }
            catch (Exception)
            {
                // Same fallback as in the message overload: the unformatted text is kept, and
                // event 912 records the failure.
                Log(LogType.Info, 0, 912, string.Format("String format exception for {0} with args {1}", messageFormat, args?.Length));
            }

            LogException(ex, externalStackLevel.SafeIncrement(), eventId, message);
        }

        /// <summary>
        /// Writes an exception
        /// </summary>
        /// <param name="ex">The exception to log</param>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        /// <param name="message">The content to log</param>
        public static void LogException(Exception ex, int externalStackLevel, string message) => LogException(ex, externalStackLevel.SafeIncrement(), 0, message);

        /// <summary>
        /// Writes an exception
        /// </summary>
        /// <param name="ex">The exception to log</param>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        /// <param name="message">The content to log</param>
        public static void LogException(Exception ex, int externalStackLevel, int eventId, string message)
        {
            // A null exception writes nothing at all, even when a message was supplied.
            if (ex == null)
            {
                return;
            }

            // The newline separates the caller's text from the exception dump. With an empty
            // message the dump starts the entry.
            if (!string.IsNullOrEmpty(message))
            {
                message += Environment.NewLine;
            }

            // Resets int.MaxValue to 0 before the ++ below, which would otherwise wrap to
            // int.MinValue. A negative level makes ConstructLogMessage skip the stack lookup and
            // use the timestamp form.
            if (externalStackLevel == int.MaxValue)
            {
                externalStackLevel = 0;
            }

            message += ex.ToDebugString();

            // Exceptions always log as Error, so they pass the filter only when Error is enabled,
            // and a sink failure rethrows from the core overload.
            Log(LogType.Error, ++externalStackLevel, eventId, message);
        }

        /// <summary>
        /// Internal logging function that logs a message.
        /// </summary>
        /// <param name="type">The severity of the event</param>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        /// <param name="message">The content to log</param>
        /// <param name="eventId">The eventId</param>
        private static void DoLog(LogType type, int externalStackLevel, string message, int eventId)
        {
            // The text is built once, so every sink receives exactly the same entry.
            var logMessage = ConstructLogMessage(type, externalStackLevel, eventId, message);

            if (string.IsNullOrEmpty(logMessage))
            {
                return;
            }

            // Sinks run in this order. An exception from the event-log write skips the file write
            // and reaches the catch in Log.
            WriteToConsole(logMessage);
            WriteToEventLog(logMessage, type, eventId);
            WriteToLogFile(logMessage);
        }

        /// <summary>
        /// Constructs a log message including call stack, header, and footer
        /// </summary>
        /// <param name="type">The severity of the event</param>
        /// <param name="externalStackLevel">The stack trace level to record</param>
        /// <param name="message">The content to log</param>
        /// <param name="eventId">The event ID</param>
        /// <returns>A constructed log message</returns>
        private static string ConstructLogMessage(LogType type, int externalStackLevel, int eventId, string message)
        {
            var builtMessage = string.Empty;

            try
            {
#pragma warning disable CA1806 // Do not ignore method results
                Thread.CurrentThread.GetHashCode();
#pragma warning restore CA1806 // Do not ignore method results
            }
            catch (Exception)
            {
                // ignored
            }

            // A negative level skips the stack lookup entirely and leads to the timestamp form
            // below.
            if (externalStackLevel >= 0)
            {
                externalStackLevel += INTERNAL_STACK_LEVEL; // add 3 to account for calls to this method

                try
                {
                    // Frame 0 of this trace is ConstructLogMessage itself. An index past the end
                    // of the trace gives a null frame, which leaves method null.
                    StackTrace stackTrace = new StackTrace();
                    MethodBase method = stackTrace.GetFrame(externalStackLevel)?.GetMethod();

                    if (null != method)
                    {
                        // The entry's first line names the frame found, such as
                        // "AlarmView.Refresh:", and shows "null" as the type when there is no
                        // ReflectedType.
                        builtMessage = (method.ReflectedType?.Name ?? "null") + "." + method.Name + ":" + Environment.NewLine;
                    }

                    // When that frame's type name begins with "<", or its namespace does not start
                    // with "TELTATRA" in any case, the walk moves upward to the nearest frame that
                    // passes both tests. That frame is added as a second "Type.Method:" line, so
                    // the entry shows both the raw frame and the nearest TELTATRA caller.
                    if (method != null && (method.ReflectedType?.Name?.StartsWith("<", StringComparison.Ordinal) == true || method.ReflectedType?.Namespace.StartsWith("TELTATRA", StringComparison.OrdinalIgnoreCase) == false))
                    {
                        externalStackLevel = externalStackLevel.SafeIncrement();
                        method = stackTrace.GetFrame(externalStackLevel)?.GetMethod();

                        // The walk also stops at the end of the trace or at frame 300. If it runs
                        // out, method is null and no second line is added.
                        while (method != null && (method.ReflectedType?.Name?.StartsWith("<", StringComparison.Ordinal) == true || method.ReflectedType?.Namespace.StartsWith("TELTATRA", StringComparison.OrdinalIgnoreCase) == false) && stackTrace.FrameCount > externalStackLevel && externalStackLevel < 300)
                        {
                            externalStackLevel = externalStackLevel.SafeIncrement();
                            method = stackTrace.GetFrame(externalStackLevel)?.GetMethod();
                        }

                        if (method != null)
                        {
                            builtMessage += (method.ReflectedType?.Name ?? "null") + "." + method.Name + ":" + Environment.NewLine;
                        }
                    }

                    // When a frame was found, the text follows the name lines without a timestamp.
                    builtMessage += message;
                }
                catch (Exception)
                {
                    // Any failure while walking the stack discards the partial text, so the
                    // timestamp fallback below applies.
                    builtMessage = string.Empty;
                }
            }

            // Reached for negative levels, after a failure above, or when no frame was found and
            // the message is empty. The body then starts with the local short time, as in "14:05 -
            // text".
            if (string.IsNullOrEmpty(builtMessage))
            {
                builtMessage = DateTime.Now.ToLocalTime().ToShortTimeString() + " - " + message;
            }

            // Whichever branch built the body, the entry becomes a line "***** ERROR *****" with
            // the upper-cased type, a line "Event: 0" with the id, the body, and a closing
            // newline.
            builtMessage = string.Format("***** {1} *****{0}Event: {3}{0}{2}{0}", Environment.NewLine, type.ToString().ToUpper(), builtMessage, eventId);

            return builtMessage;
        }

        /// <summary>
        /// Checks the internal LogLevel state to see if we need to log this LogType
        /// </summary>
        /// <param name="type">The LogType to check</param>
        /// <returns>True if LogType is lower than configured otherwise false</returns>
        private static bool CanLogType(LogType type) => _loggingLevels.HasFlag((LoggingLevel)type);

        /// <summary>
        /// Gets an Event Entry Type from a log type
        /// </summary>
        /// <param name="type">The input Log Type</param>
        /// <returns>The target Event Entry Type</returns>
        private static EventLogEntryType GetEventLogEntryType(LogType type) => (int)type > 4 ? EventLogEntryType.Information : (EventLogEntryType)type;

        /// <summary>
        /// Writes a message to the console
        /// </summary>
        /// <param name="logMessage">The message that was constructed in <see cref="ConstructLogMessage(...)" /></param>
        private static void WriteToConsole(string logMessage)
        {
            // The debug-console and console sinks are independent flags, so either, both or
            // neither may write.
            if (_logSinks.HasFlag(LogSinks.LogToDebugConsole))
            {
                System.Diagnostics.Debug.WriteLine(logMessage);
            }

            if (_logSinks.HasFlag(LogSinks.LogToConsole))
            {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                Console.WriteLine(logMessage);
#pragma warning restore CA1303 // Do not pass literals as localized parameters
            }
        }

        /// <summary>
        /// Writes a message to the Event Log
        /// </summary>
        /// <param name="logMessage">The message that was constructed in <see cref="ConstructLogMessage(...)" /></param>
        /// <param name="type">The type of event to write</param>
        /// <param name="eventId">The event ID</param>
        private static void WriteToEventLog(string logMessage, LogType type, int eventId)
        {
            // Also skipped when initialization left _log null.
            if (!_logSinks.HasFlag(LogSinks.LogToEventLog) || _log == null)
            {
                return;
            }

            //// Event Log has a 32K limit
            if (logMessage.Length > 20000)
            {
                // Keeps the first 19999 characters and appends "!" as a visible truncation mark,
                // so an over-long entry becomes exactly 20000 characters.
                logMessage = logMessage.Substring(0, 19999) + "!";
            }

            // LogType values up to 4 are used directly as EventLogEntryType values (Error 1,
            // Warning 2, Information 4). Larger values are written as Information.
            _log.WriteEntry(logMessage, GetEventLogEntryType(type), eventId);
        }

        /// <summary>
        /// Appends a message to a log file
        /// </summary>
        /// <param name="message">The message to append</param>
        private static void WriteToLogFile(string message)
        {
            if (!_logSinks.HasFlag(LogSinks.LogToFile))
            {
                return;
            }

            // The lock serializes appends and trims across threads. TrimLogFile takes the same
            // lock again, which Monitor allows on the same thread.
            lock (_logFileLock)
            {
                // The file is opened and closed for each entry, so it is closed between writes and
                // the trim below can open it exclusively.
                using (var sw = File.AppendText(_logFileName)) { sw.WriteLine(message); }
                TrimLogFile();
            }
        }

        /// <summary>
        /// Gets a setting value into a string object
        /// </summary>
        /// <param name="settingName">The name of the setting to retrieve</param>
        /// <param name="result">A string reference</param>
        /// <returns>True if a valid setting was retrieved</returns>
        private static bool TryGetSetting(string settingName, out string result)
        {
            // A missing setting and an empty one both count as absent, so an empty value falls
            // back to the caller's default.
            result = GetSetting(settingName);
            return !string.IsNullOrEmpty(result);
        }

        /// <summary>
        /// Gets a configuration setting
        /// </summary>
        /// <param name="settingName">The name of the setting to retrieve</param>
        /// <returns>The value of the setting</returns>
        private static string GetSetting(string settingName) => ConfigurationData.GetAppSetting(settingName);

        /// <summary>
        /// Stops a log sink from receiving wearing data
        /// </summary>
        /// <param name="unsink">The sink to disable</param>
        private static void DisableLogSink(LogSinks unsink) =>
            _logSinks = (_logSinks | unsink) ^ unsink;

        /// <summary>
        /// Truncates the top of a log file based on the maximum size
        /// </summary>
        private static void TrimLogFile()
        {
            // A maximum size of zero or less turns trimming off; this includes an unparsable
            // LogFileMaxSize setting, which becomes 0.
            if (!_logSinks.HasFlag(LogSinks.LogToFile) || _logFileMaxSize <= 0)
            {
                return; // no work - get out
            }

            lock (_logFileLock)
            {
                // This exclusive open only reads the length, and a file at or under the cap is
                // left alone.
                using (FileStream fs = new FileStream(_logFileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    if (fs.Length <= _logFileMaxSize)
                    {
                        return;
                    }
                }

                var fileContents = string.Empty;

                using (var sr = new StreamReader(_logFileName))
                {
                    // Seeks back exactly _logFileMaxSize bytes from the end, so only the newest
                    // bytes are kept. With the default 1048510 and a 1100000-byte file, the first
                    // 51490 bytes are dropped. The cut is counted in bytes, so the kept text can
                    // begin partway through a line.
                    sr.BaseStream.Seek(-_logFileMaxSize, SeekOrigin.End);
                    fileContents = sr.ReadToEnd();
                }

                // Passing false overwrites the file with only the kept tail.
                using (var sw = new StreamWriter(_logFileName, false) { AutoFlush = true })
                {
                    sw.Write(fileContents);
                }
            }
        }

        /// <summary>
        /// Set up static flags on startup
        /// </summary>
        private static void InitializeLogFlags()
        {
            // A missing or unrecognised loggingFlags value falls back to LoggingLevel.Default.
            // Enum.TryParse also accepts comma-separated names and numeric strings.
            if (!Enum.TryParse(GetSetting("loggingFlags"), out _loggingLevels))
            {
                _loggingLevels = LoggingLevel.Default;
            }

            // With logging off, all sinks are cleared and the header and footer are never read, so
            // the event-log and file initializers that follow do nothing.
            if (_loggingLevels == LoggingLevel.None)
            {
                _logSinks = LogSinks.None;
                return;
            }

            if (!TryGetSetting("logSinks", out string sinkSetting))
            {
                _logSinks = LogSinks.Default;
            }
            else
            {
                // Matches names ignoring case; an unrecognised name falls back to
                // LogSinks.Default, as the level does above.
                if (!Enum.TryParse(sinkSetting, true, out _logSinks))
                {
                    _logSinks = LogSinks.Default;
                }
            }

            // initialize log message left format (optional)
            if (TryGetSetting("logMessageHeader", out _messageHeader))
            {
                // A configured header gets a trailing newline. Without one, a line of 40 asterisks
                // is used.
                _messageHeader += Environment.NewLine;
            }
            else
            {
                _messageHeader = "****************************************" + Environment.NewLine;
            }

            // initialize log message right format (optional)
            if (TryGetSetting("logMessageFooter", out _messageFooter))
            {
                // A configured footer gets a leading newline. Without one, the footer is just a
                // newline.
                _messageFooter = Environment.NewLine + _messageFooter;
            }
            else
            {
                _messageFooter = Environment.NewLine;
            }
        }

        /// <summary>
        /// Initializes the log for Windows Event Log (or whatever LogToEventLog dictates)
        /// </summary>
        /// <param name="error">Returns an exception if something happens during initialization</param>
        /// <param name="log">A reference to the log object</param>
        private static void InitializeEventLog(out Exception error, out EventLog log)
        {
            error = null;
            log = null;

            // Returning here keeps _log null, so WriteToEventLog returns early for every entry.
            if (!_logSinks.HasFlag(LogSinks.LogToEventLog))
            {
                // no logging, go away!
                return;
            }

            try
            {
                // The log name, the machine ("." is the local computer) and the source each fall
                // back to a built-in value when their setting is absent or empty.
                if (!TryGetSetting("logName", out string logName))
                {
                    logName = "TELTATRA";
                }

                if (!TryGetSetting("logMachine", out string logMachine))
                {
                    logMachine = ".";
                }

                if (!TryGetSetting("logSource", out string logSource))
                {
                    logSource = "TELTATRA Module";
                }

                // A failure while checking for the source, creating it or opening the log lands in
                // the handlers below.
                if (!EventLog.SourceExists(logSource))
                {
                    EventLog.CreateEventSource(logSource, logName);
                }

                log = new EventLog(logName, logMachine, logSource);
            }
            catch (SecurityException ex)
            {
                // Both handlers keep the exception for the static constructor to log and switch
                // the event-log sink off, so later entries skip it.
                error = ex;
                // DisableLogSink clears the bit whether or not it was set: OR first sets it, then
                // XOR removes it, so 0b101 with 0b100 gives 0b001, and 0b001 with 0b100 also gives
                // 0b001.
                DisableLogSink(LogSinks.LogToEventLog);
            }
            catch (Exception ex)
            {
                error = ex;
                DisableLogSink(LogSinks.LogToEventLog);
            }
        }

        /// <summary>
        /// Initializes the log for writing to file
        /// </summary>
        /// <param name="error">Returns an exception if something happens during initialization</param>
        /// <param name="logFile">The reference to the log object</param>
        private static void InitializeLogFile(out Exception error, out string logFile)
        {
            error = null;
            logFile = string.Empty;

            // Returning here leaves the file name empty, which is safe only because WriteToLogFile
            // checks the same flag first.
            if (!_logSinks.HasFlag(LogSinks.LogToFile))
            {
                // no logging, go away!
                return;
            }

            if (!TryGetSetting("LogFileName", out string logFileStr))
            {
                logFileStr = "TELTATRALog.txt";
            }

            if (!TryGetSetting("LogFileMaxSize", out string fileMaxSize))
            {
                // The default cap is 1048510 bytes. A value that does not parse as an int becomes
                // 0, which disables trimming but not the file sink.
                fileMaxSize = "1048510";
            }

            if (!int.TryParse(fileMaxSize, out _logFileMaxSize))
            {
                _logFileMaxSize = 0;
            }

            // Reached only with a whitespace-only name, because an empty or missing setting
            // already took the default. The file sink is then switched off with no error reported.
            if (string.IsNullOrWhiteSpace(logFileStr))
            {
                DisableLogSink(LogSinks.LogToFile);
            }
            else
            {
                try
                {
                    var strPathName = Path.GetDirectoryName(logFileStr);

                    // A bare file name is placed in the parent of the directory that holds the
                    // executing assembly. CodeBase is a file URI, so it is converted to a local
                    // path with Uri.LocalPath first.
                    if (string.IsNullOrWhiteSpace(strPathName))
                    {
                        strPathName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase) ?? string.Empty;
                        strPathName = new Uri(strPathName).LocalPath;

                        strPathName = Directory.GetParent(strPathName).FullName;
                        logFileStr = Path.Combine(strPathName, logFileStr);
                    }

                    // A name with no extension gets ".txt", so "alarms" becomes "alarms.txt".
                    if (!Path.HasExtension(logFileStr))
                    {
                        logFileStr = Path.ChangeExtension(logFileStr, ".txt");
                    }

                    var fileInfo = new FileInfo(logFileStr);

                    if (fileInfo.Directory != null && !fileInfo.Directory.Exists)
                    {
#pragma warning disable CA1062 // Validate arguments of public methods
                        // strPathName is either the directory part of a path given in the setting
                        // or the parent directory resolved above.
                        Directory.CreateDirectory(strPathName);
#pragma warning restore CA1062 // Validate arguments of public methods
                    }

                    // OpenOrCreate makes the file exist before the first append. The checks
                    // confirm that it can be read, written and seeked, which TrimLogFile's Seek
                    // needs, and a failed check throws into the catch below.
                    using (FileStream fs = new FileStream(logFileStr, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read, 0 /* use default buffer size */, FileOptions.RandomAccess | FileOptions.SequentialScan))
                    {
                        if (!fs.CanRead)
                        {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                            throw new ArgumentException("The specified log file must be readable.", "logFile");
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                        }

                        if (!fs.CanWrite)
                        {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                            throw new ArgumentException("The specified log file must be writable", "logFile");
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                        }

                        if (!fs.CanSeek)
                        {
#pragma warning disable CA1303 // Do not pass literals as localized parameters
                            throw new ArgumentException("The specified log file must be seekable", "logFile");
#pragma warning restore CA1303 // Do not pass literals as localized parameters
                        }
                    }

                    // The name is stored only after every check passes. On any failure logFile
                    // stays empty and the file sink is switched off.
                    logFile = logFileStr;
                }
                catch (Exception ex)
                {
                    error = ex;
                    DisableLogSink(LogSinks.LogToFile);
                }
            }
        }
    }
}
