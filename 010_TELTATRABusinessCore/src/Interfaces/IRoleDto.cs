/*
 * Role data record on IDtoBase with the same four string fields as IRole.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IRoleDto : IDtoBase
    {
        string Name { get; }
        string Description { get; }
        string ForegroundColor { get; }
        string BackgroundColor { get; }
    }
}
