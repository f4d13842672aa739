/*
 * A flag set of target data kinds.
 */
using Csla;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    [Flags]
    public enum TargetDataTypes
    {
        None = 0,
        Alarm = 1,
        Report = 2,

        // Names the callers use
        Unknown = 3,
        /// <summary>
        /// Unknown (3) equals Alarm | Report and DeclarativeCondition (6) equals Report | Event, so
        /// HasFlag(Report) is true for both.
        /// </summary>
        Event = 4,
        DeclarativeCondition = 6
    }
}
