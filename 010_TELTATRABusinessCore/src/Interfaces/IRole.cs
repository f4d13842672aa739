/*
 * Role business object whose name, description, background color and foreground color are strings.
 */
using Csla;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IRole : IWin911BusinessObject
    {
        string Name { get; }
        string Description { get; }
        string BackgroundColor { get; }
        string ForegroundColor { get; }
    }
}
