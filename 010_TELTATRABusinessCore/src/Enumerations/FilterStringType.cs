using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    /// <summary>
    /// How a string filter matches its text.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public enum FilterStringType
    {
        Contains,
        NotContains,
        Wildcard,
        RegularExpression,
        RegEx = RegularExpression
    }
}
