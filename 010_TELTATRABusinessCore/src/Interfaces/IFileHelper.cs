using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using Csla;
using TELTATRA.BusinessCore.Objects;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IFileHelper
    {
        Task<GenericResult<byte[]>> LoadFile(string path);
    }
}
