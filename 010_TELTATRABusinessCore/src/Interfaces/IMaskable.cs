/*
 * Exposes a mask as a read-only string.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IMaskable
    {
        string Mask { get; }
    }
}
