using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.EventArguments
{
    [ExcludeFromCodeCoverage]
    public enum ObjectTreeChangeType
    {
        Updated,
        Added,
        Removed
    }
}
