/*
 * Schedule record on IDtoBase with only a name and a description.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface ISchedule : IDtoBase
    {
        string Name { get; }
        string Description { get; }
    }
}
