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
        AllowedEmpty
    }
}
