/*
 * The formats collection editor: it exposes its selector, builds an edit view model for a
 * selection, and copies a model asynchronously.
 */
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    public interface IFormatCollectionEditor
    {
        IFormatCollectionSelector Selector { get; }
        /// <summary>
        /// When no model is passed, model is null.
        /// </summary>
        IFormatEditViewModel CreateViewModel(IWin911BusinessObject selected, IFormatEdit model = null);
        Task<IFormatEdit> CreateModelCopy(IFormatEdit model);
    }
}
