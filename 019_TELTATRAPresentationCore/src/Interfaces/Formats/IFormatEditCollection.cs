/*
 * A collection of editable formats; it adds no members to its base contract.
 */
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    public interface IFormatEditCollection : IWin911BusinessObjectCollection<IFormatEdit>
    {
    }
}
