/*
 * Builds IEndpoint instances for a given module. The factory holds the lock factory, settings,
 * certificate manager, logger and navigation invoker it receives, and hands them to every Endpoint
 * it creates. Each CreateEndpoint call constructs a new Endpoint, so callers that want to reuse
 * one must keep it themselves.
 */
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.Extensions;

namespace TELTATRA.BusinessCore.Factories
{
    public class EndpointFactory : IEndpointFactory
    {
        private readonly IAsyncLockFactory _asyncLockFactory;
        private readonly IAppSettings _appSettings;
        private readonly ICertificateManager _certificateManager;
        private readonly ILogger _logger;
        private readonly INavigationInvoker<INavigationMapService> _navigationInvoker;

        public EndpointFactory(IAsyncLockFactory asyncLockFactory, IAppSettings appSettings, ICertificateManager certificateManager, ILogger logger, INavigationInvoker<INavigationMapService> navigationInvoker)
        {
            _asyncLockFactory = asyncLockFactory;
            _appSettings = appSettings;
            _certificateManager = certificateManager;
            _logger = logger;
            _navigationInvoker = navigationInvoker;
        }

        public IEndpoint CreateEndpoint(ModuleInformation moduleInformation)
        {
            return new Endpoint(moduleInformation, _asyncLockFactory, _appSettings, _certificateManager, _logger, _navigationInvoker);
        }
    }
}
