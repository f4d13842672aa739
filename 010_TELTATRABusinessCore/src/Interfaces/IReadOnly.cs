/*
 * A read-only flag that callers can both read and set.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IReadOnly
    {
        bool IsReadOnly { get; set; }
    }
}
