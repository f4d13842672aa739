/*
 * A gateway selector, reached only through its collection view model.
 */
namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IGatewayCollectionSelector
    {
        IGatewayViewCollectionViewModel ViewModel { get; }
    }
}
