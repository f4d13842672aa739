/*
 * Loads a file by path asynchronously and returns its bytes in a GenericResult.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using Csla;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IFileHelper
    {
        Task<GenericResult<byte[]>> LoadFile(string path);
    }
}
