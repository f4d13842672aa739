/*
 * A read-only list of gateway views with their type string, and an asynchronous refresh whose
 * outcome comes back as a GenericResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// The gateways of one module type.
    /// </summary>
    public interface IGatewayViewCollectionViewModel
    {
        string Type { get; }
        IEnumerable<IGatewayView> Model { get; }
        Task<GenericResult> RefreshVM();
    }
}
