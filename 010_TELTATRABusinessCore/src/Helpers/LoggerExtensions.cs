using System;
using TELTATRA.BusinessCore.Extensions;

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
    }
}
