/*
 * Supplies a navigation endpoint wrapped in a GenericResult rather than returned bare.
 */
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{   
    [ExcludeFromCodeCoverage]
    public interface INavigationEndpointProvider
    {
        GenericResult<IEndpoint> GetEndpoint();
    }
}
