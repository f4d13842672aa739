/*
 * Looks up source information for a named system and returns an integer in a GenericResult.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface ISourceInfoManager
    {
        Task<GenericResult<int>> GetSourceInfo(string currentSystem);
    }
}
