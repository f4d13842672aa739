/*
 * Builds the Navigation module's endpoint from the NavigationMachineName and NavigationPort
 * settings instead of from discovery, and fails when either setting is unusable.
 */
namespace TELTATRA.BusinessCore.Discovery
{
    using TELTATRA.BusinessCore.Interfaces;
    using TELTATRA.BusinessCore.MessageData;

    public class NavigationEndpointProvider : INavigationEndpointProvider
    {
        private readonly IAppSettings _appSettings;
        private readonly INavigationEndpointFactory _endpointFactory;

        public NavigationEndpointProvider(IAppSettings appSettings, INavigationEndpointFactory endpointFactory)
        {
            _appSettings = appSettings;
            _endpointFactory = endpointFactory;
        }

        public GenericResult<IEndpoint> GetEndpoint()
        {
            var machineName = _appSettings.TryGetValue<string>("NavigationMachineName", string.Empty);
            // -1 marks a missing port, and a port configured as -1 fails in the same way.
            var port = _appSettings.TryGetValue<int>("NavigationPort", -1);

            if (string.IsNullOrWhiteSpace(machineName) || port == -1)
            {
                return new GenericResult<IEndpoint>(false,
                    "Unable to get Navigation Runtime Machine Name and Port from json settings file");
            }

            // The factory receives a ModuleInformation of type "Navigation" that carries the
            // configured machine name and port.
            return new GenericResult<IEndpoint>(_endpointFactory.CreateEndpoint(
                new ModuleInformation { Type = "Navigation", MachineName = machineName, Port = port }));
        }
    }
}
