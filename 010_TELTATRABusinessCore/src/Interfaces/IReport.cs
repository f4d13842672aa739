/*
 * Report record on IDtoBase with a name, an integer number and a description.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IReport : IDtoBase
    {
        string Name { get; }
        int Number { get; }
        string Description { get; }
    }
}
