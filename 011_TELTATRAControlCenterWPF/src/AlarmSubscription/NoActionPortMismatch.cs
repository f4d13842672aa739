using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.ControlCenter.WPF.AlarmSubscription;

/// <summary>
/// For calls to a Navigation server itself: there is nobody to tell about a port mismatch.
/// </summary>
public class NoActionPortMismatch : IPortMismatch
{
    public ValueTask<GenericResult> HandlePortMismatch(IEndpoint endpoint) => new(new GenericResult(true));
}
