/*
 * Date and time display choices; Custom shares value 4 with CustomFormat, and the later members
 * continue at 5 through 7.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum DateTimeFormatType
    {
        DateShortTime,
        DateLongTime,
        ShortTime,
        LongTime,
        CustomFormat,

        // Names the callers use
        Custom = CustomFormat,
        ShortDate = 5,
        FullDate = 6,
        FullTime = 7
    }
}
