/*
 * Handles a port mismatch for the given endpoint and reports the outcome as a GenericResult.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IPortMismatch
    {
        ValueTask<GenericResult> HandlePortMismatch(IEndpoint endpoint);
    }
}
