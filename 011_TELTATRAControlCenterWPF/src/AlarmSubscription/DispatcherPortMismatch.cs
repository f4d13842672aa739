using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.ControlCenter.WPF.AlarmSubscription;

/// <summary>
/// Tells the Navigation server keyed by navigationKey that its Dispatcher answered on a stale
/// port, and takes the port Navigation returns.
/// </summary>
public class DispatcherPortMismatch : IPortMismatch
{
    private readonly string? _navigationKey;

    public DispatcherPortMismatch(string? navigationKey)
    {
        _navigationKey = navigationKey;
    }

    public async ValueTask<GenericResult> HandlePortMismatch(IEndpoint endpoint)
    {
        var dispatcherManager = ModuleSettings.ServiceProvider.GetService<DispatcherManager>();
        var result = await dispatcherManager.NotifyPortMismatchToNavigation(_navigationKey, endpoint);
        endpoint.Information.Port = result.Result;

        return result;
    }
}
