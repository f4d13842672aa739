/*
 * A flag set of log destinations that can be OR-ed together.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [Flags]
    [ExcludeFromCodeCoverage]
    public enum LogSinks
    {
        None = 0,
        LogToDebugConsole = 0x1,
        LogToConsole = 0x2,
        LogToEventLog = 0x4,
        /// <summary>
        /// Default is 1 | 2 | 4 = 7, so it leaves out LogToFile (8).
        /// </summary>
        Default = LogToDebugConsole | LogToConsole | LogToEventLog,
        LogToFile = 0x8,
        /// <summary>
        /// int.MaxValue sets all 31 low bits, which covers every defined sink.
        /// </summary>
        All = int.MaxValue
    }
}
