/*
 * A collection of editable gateways; it adds no members to its base contract.
 */
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IGatewayEditCollection : IWin911BusinessObjectCollection<IGatewayEdit>
    {
    }
}
