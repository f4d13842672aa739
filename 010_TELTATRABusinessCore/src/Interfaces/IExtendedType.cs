/*
 * Two flags reporting whether a value is empty and whether it is valid.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IExtendedType
    {
        bool IsEmpty { get; }
        bool IsValid { get; }
    }
}
