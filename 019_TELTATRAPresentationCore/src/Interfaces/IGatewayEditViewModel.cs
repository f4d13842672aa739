/*
 * The edit view model of one gateway, which also exposes its type string.
 */
namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IGatewayEditViewModel : IWin911InstanceViewModel<IGatewayEditViewModel, IGatewayEdit>
    {
        string Type { get; }
    }
}
