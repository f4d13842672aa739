/*
 * Strategy record on IDtoBase with only a name and a description.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IStrategy : IDtoBase
    {
        string Name { get; }
        string Description { get; }
    }
}
