using System;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Security;
using TELTATRA.Dispatcher.Contracts.NotificationSettings;
using TELTATRA.Extensions;
using TELTATRA.OperatorWorkspace.Helpers;

namespace TELTATRA.OperatorWorkspace.Services
{
    /// <summary>
    /// Calls the Dispatcher's INotificationSettingService. The Dispatcher is looked up in the Navigation server
    /// saved as NavigationEndpoint/NavigationPort.
    /// </summary>
    public class NotificationSettingClient
    {
        private static readonly NotificationSettingClient _singleton = new NotificationSettingClient();
        public static NotificationSettingClient Default
        {
            get
            {
                return _singleton;
            }
        }

        private readonly ILogger _logger = new RuntimeLogger();
        private readonly IAsyncLockFactory _lockFactory = new AsyncLockFactory();
        private IAppSettings _appSettings;
        private ICertificateManager _certificateManager;

        public virtual async Task<GenericResult<T>> InvokeAsync<T>(Func<INotificationSettingService, Task<T>> method)
        {
            var dispatcher = await GetDispatcherInformation(OperatorWorkspaceAppSettings.NavigationEndpoint, OperatorWorkspaceAppSettings.NavigationPort);
            if (!dispatcher.Succeeded)
            {
                return new GenericResult<T>(dispatcher);
            }

            using (var endpoint = CreateEndpoint(dispatcher.Result))
            {
                return await new EndpointInvoker<INotificationSettingService>(null, _logger).TryInvokeAsync(method, endpoint);
            }
        }

        public async Task<T> GetAsync<T>(Func<INotificationSettingService, Task<T>> method)
        {
            var result = await InvokeAsync(method);
            if (!result.Succeeded)
            {
                throw new InvalidOperationException(result.Error);
            }

            return result.Result;
        }

        private async Task<GenericResult<ModuleInformation>> GetDispatcherInformation(string host, int port)
        {
            var navigation = new ModuleInformation { Type = "Navigation", MachineName = host, Port = port };
            using (var endpoint = CreateEndpoint(navigation))
            {
                var modules = await new EndpointInvoker<INavigationMapService>(null, _logger).TryInvokeAsync(s => s.GetAllModulesInformation(), endpoint);
                if (!modules.Succeeded)
                {
                    return new GenericResult<ModuleInformation>(false, $"Unable to get Dispatcher module information from '{host}:{port}', {modules.Error}");
                }

                var dispatcher = modules.Result?.FirstOrDefault(m => m.Type.Equals("Dispatcher"));
                return dispatcher != null ?
                    new GenericResult<ModuleInformation>(dispatcher) :
                    new GenericResult<ModuleInformation>(false, $"Dispatcher was not found in navigation '{host}:{port}'");
            }
        }

        private Endpoint CreateEndpoint(ModuleInformation information)
        {
            _appSettings = _appSettings ?? new AppSettings(null, _logger);
            _certificateManager = _certificateManager ?? new CertificateManager(_lockFactory, new CryptoHelper(), _logger);
            return new Endpoint(information, _lockFactory, _appSettings, _certificateManager, _logger, null);
        }
    }
}
