/*
 * Endpoint factory that passes null for the navigation invoker. Every other dependency goes
 * unchanged to the base EndpointFactory.
 */
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Extensions;

namespace TELTATRA.BusinessCore.Factories
{
    public class NavigationEndpointFactory : EndpointFactory, INavigationEndpointFactory
    {
        public NavigationEndpointFactory(IAsyncLockFactory asyncLockFactory, IAppSettings appSettings, ICertificateManager certificateManager, ILogger logger) : base(asyncLockFactory, appSettings, certificateManager, logger, null)
        {
        }
    }
}
