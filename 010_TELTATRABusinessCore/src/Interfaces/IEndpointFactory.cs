/*
 * Builds an IEndpoint from a ModuleInformation; the returned endpoint is IDisposable.
 */
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IEndpointFactory
    {
        IEndpoint CreateEndpoint(ModuleInformation moduleInformation);
    }
}
