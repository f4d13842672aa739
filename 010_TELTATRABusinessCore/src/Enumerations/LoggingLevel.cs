/*
 * Cumulative levels: 7, 15 and 31 are 0b111, 0b1111 and 0b11111, so each higher level contains
 * every bit of the lower ones.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [Flags]
    [ExcludeFromCodeCoverage]
    public enum LoggingLevel
    {
        None = 0,
        Default = 7,
        Extended = 15,
        Debug = 31,
    }
}
