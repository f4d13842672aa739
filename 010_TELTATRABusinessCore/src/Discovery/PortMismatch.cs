/*
 * Tells the navigation module through INavigationInvoker that a module's port is wrong, then
 * writes the port it answers back onto the endpoint.
 */
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Discovery
{
    public class PortMismatch : IPortMismatch
    {
        private readonly INavigationInvoker<INavigationMapService> _navigationInvoker;
        protected readonly ILogger Logger;

        public PortMismatch(INavigationInvoker<INavigationMapService> navigationInvoker, ILogger logger)
        {
            _navigationInvoker = navigationInvoker;
            Logger = logger;
        }

        public virtual async ValueTask<GenericResult> HandlePortMismatch(IEndpoint endpoint)
        {
            var result = await NotifyPortMismatchToNavigation(endpoint.Information);
            // The port is assigned whatever the notify result carries, also when the notification
            // failed.
            endpoint.Information.Port = result.Result;

            return result;
        }

        protected virtual async ValueTask<GenericResult<int?>> NotifyPortMismatchToNavigation(ModuleInformation module)
        {
            var result = await _navigationInvoker.TryInvokeAsync<Response<int?>>(service => service.InformPortMismatch(module));

            if (!result.Succeeded)
                Logger.Log(LogType.Error,
                    $"Failed to inform Navigation Module of a port mismatch for Module '{module.Type}':\n{result.Error}");

            // Keeps the navigation call's success and error, and unwraps its Response to the
            // nullable port; a null Response gives a null port.
            return new GenericResult<int?>(result){Result = result.Result?.Result};
        }
    }
}
