/*
 * A formats selector, reached only through its collection view model.
 */
namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    public interface IFormatCollectionSelector
    {
        IFormatViewCollectionViewModel ViewModel { get; }
    }
}
