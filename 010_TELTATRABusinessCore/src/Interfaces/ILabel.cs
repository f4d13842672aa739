/*
 * Label business object whose name, description, foreground color and background color are
 * strings.
 */
using Csla;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface ILabel : IWin911BusinessObject
    {
        string Name { get; }
        string Description { get; }
        string ForegroundColor { get; }
        string BackgroundColor { get; }
    }
}
