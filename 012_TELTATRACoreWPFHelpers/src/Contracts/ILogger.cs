/*
 * The logging contract that RuntimeLogger implements over the static Logger.
 */
namespace TELTATRA.Core.WPF.Contracts
{
    using System;
    using TELTATRA.Core.WPF.Enumerations;

    public interface ILogger
    {
        /// <summary>
        /// The Log overloads form a ladder: each adds externalStackLevel, then eventId. Each has a
        /// twin that takes messageFormat with params args in place of a fixed message.
        /// </summary>
        void Log(LogType type, string message);

        void Log(LogType type, string messageFormat, params object[] args);

        void Log(LogType type, int externalStackLevel, string message);

        void Log(LogType type, int externalStackLevel, string messageFormat, params object[] args);

        void Log(LogType type, int externalStackLevel, int eventId, string message);

        void Log(LogType type, int externalStackLevel, int eventId, string messageFormat, params object[] args);

        /// <summary>
        /// LogTrace, LogStart and LogFinish take only a stack level, which defaults to 0, and no
        /// message.
        /// </summary>
        void LogTrace(int externalStackLevel = 0);

        void LogStart(int externalStackLevel = 0);

        void LogFinish(int externalStackLevel = 0);

        /// <summary>
        /// The LogException overloads add the same optional stack level, event id and fixed or
        /// formatted message as the Log ladder; only this first one defaults the stack level.
        /// </summary>
        void LogException(Exception ex, int externalStackLevel = 0);

        void LogException(Exception ex, int externalStackLevel, int eventId);

        void LogException(Exception ex, int externalStackLevel, string message);

        void LogException(Exception ex, int externalStackLevel, int eventId, string message);

        void LogException(Exception ex, int externalStackLevel, string messageFormat, params object[] args);

        void LogException(Exception ex, int externalStackLevel, int eventId, string messageFormat, params object[] args);

        void AddToRedactedList(string redactedItem);
    }
}
