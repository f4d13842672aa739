using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// An editable gateway of some module type.
    /// </summary>
    public interface IGatewayEdit : IWin911BusinessBase, IModuleType
    {
    }
}
