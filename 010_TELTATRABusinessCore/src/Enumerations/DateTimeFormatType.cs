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
    }
}
