/*
 * Outcomes of filtering an alarm request as plain sequential values: Error is 0 and the later
 * block continues the count, so ConnectionIsInvalid is 6 and Success is 10.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum AlarmRequestFilterResult
    {
        Error,
        BadConnection,
        Disallowed,
        Filtered,
        Allowed,
        AllowedEmpty,

        // Names the callers use
        ConnectionIsInvalid,
        NoMatches,
        PartialMatch,
        RequestEmptyAndConnectionEmpty,
        Success
    }
}
