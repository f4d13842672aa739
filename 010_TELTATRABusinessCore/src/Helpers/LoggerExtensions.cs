using System;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers
{
    public static class LoggerExtensions
    {
        /// <summary>
        /// Writes the exception to the Logger.
        /// </summary>
        public static void LogException(this Exception ex, int externalStackLevel, int eventId, string message = "") =>
            Logger.LogException(ex, externalStackLevel.SafeIncrement(), eventId, message);

        public static void LogException(this Exception ex, int externalStackLevel, string message) =>
            Logger.LogException(ex, externalStackLevel.SafeIncrement(), 0, message);

        /// <summary>
        /// Writes the exception with a message through the given logger.
        /// </summary>
        public static void LogException(this ILogger logger, Exception ex, string message) =>
            logger.LogException(ex, 1, message);

        /// <summary>
        /// Writes a message at the given level through the given logger.
        /// </summary>
        public static void Log(this ILogger logger, LogType level, string message) =>
            logger.Log(level, 1, message);
    }
}
