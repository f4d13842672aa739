using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Creates the endpoint of the Navigation service (NavigationEndpointFactory implements it).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface INavigationEndpointFactory : IEndpointFactory
    {
    }
}
