/*
 * Lets code that depends on ILogger use the process-wide static Logger. Every method forwards its
 * arguments unchanged, so level filtering, redaction, sinks and the redacted-item list are shared
 * with direct Logger callers. Stack levels are passed through as given, and the extra call through
 * this wrapper is not added to them.
 */
namespace TELTATRA.Core.WPF.Helpers
{
    using System;
    using TELTATRA.Core.WPF.Contracts;
    using TELTATRA.Core.WPF.Enumerations;

    /// <summary>
    /// Instance logger that forwards to the static <see cref="Logger"/>.
    /// </summary>
    public class RuntimeLogger : ILogger
    {
        public void Log(LogType type, string message)
        {
            // The static overload reached here uses its own fixed stack level, so no level from
            // this wrapper is involved.
            Logger.Log(type, message);
        }

        public void Log(LogType type, string messageFormat, params object[] args)
        {
            Logger.Log(type, messageFormat, args);
        }

        public void Log(LogType type, int externalStackLevel, string message)
        {
            Logger.Log(type, externalStackLevel, message);
        }

        public void Log(LogType type, int externalStackLevel, string messageFormat, params object[] args)
        {
            Logger.Log(type, externalStackLevel, messageFormat, args);
        }

        public void Log(LogType type, int externalStackLevel, int eventId, string message)
        {
            Logger.Log(type, externalStackLevel, eventId, message);
        }

        public void Log(LogType type, int externalStackLevel, int eventId, string messageFormat, params object[] args)
        {
            Logger.Log(type, externalStackLevel, eventId, messageFormat, args);
        }

        /// <summary>
        /// LogTrace, LogStart and LogFinish all log at Debug type, so they are dropped unless the
        /// configured logging flags include Debug.
        /// </summary>
        public void LogTrace(int externalStackLevel = 0)
        {
            Logger.LogTrace(externalStackLevel);
        }

        public void LogStart(int externalStackLevel = 0)
        {
            Logger.LogStart(externalStackLevel);
        }

        public void LogFinish(int externalStackLevel = 0)
        {
            Logger.LogFinish(externalStackLevel);
        }

        public void LogException(Exception ex, int externalStackLevel = 0)
        {
            // An exception logged through any of these overloads is written as an Error entry. A
            // null exception writes nothing.
            Logger.LogException(ex, externalStackLevel);
        }

        public void LogException(Exception ex, int externalStackLevel, int eventId)
        {
            Logger.LogException(ex, externalStackLevel, eventId);
        }

        public void LogException(Exception ex, int externalStackLevel, string message)
        {
            Logger.LogException(ex, externalStackLevel, message);
        }

        public void LogException(Exception ex, int externalStackLevel, int eventId, string message)
        {
            Logger.LogException(ex, externalStackLevel, eventId, message);
        }

        public void LogException(Exception ex, int externalStackLevel, string messageFormat, params object[] args)
        {
            Logger.LogException(ex, externalStackLevel, messageFormat, args);
        }

        public void LogException(Exception ex, int externalStackLevel, int eventId, string messageFormat, params object[] args)
        {
            Logger.LogException(ex, externalStackLevel, eventId, messageFormat, args);
        }

        /// <summary>
        /// The item goes into Logger's single static list, so it is redacted for every logger
        /// instance and for every direct Logger call. Null, empty and duplicate items are ignored.
        /// </summary>
        public void AddToRedactedList(string redactedItem)
        {
            Logger.AddToRedactedList(redactedItem);
        }
    }
}
