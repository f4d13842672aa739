/*
 * The gateways editor: its selector, an int CollectionLimit, an edit view model for a selection,
 * and asynchronous deletion that returns a GenericResult.
 */
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IGatewayCollectionEditor
    {
        int CollectionLimit { get; }
        IGatewayCollectionSelector Selector { get; }
        IGatewayEditViewModel CreateViewModel(IWin911BusinessObject selected, IGatewayEdit model = null);
        Task<GenericResult> PerformDelete(IWin911BusinessObject selected);
    }
}
