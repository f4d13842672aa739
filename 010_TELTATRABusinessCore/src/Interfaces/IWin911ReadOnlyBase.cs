using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// A read-only business object (Win911ReadOnlyBase implements it).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface IWin911ReadOnlyBase : IWin911BusinessObject
    {
    }
}
