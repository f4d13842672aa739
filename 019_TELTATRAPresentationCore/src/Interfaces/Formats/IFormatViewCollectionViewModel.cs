/*
 * A read-only list of format views with their type string, and an asynchronous refresh whose
 * outcome comes back as a GenericResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    /// <summary>
    /// The formats of one module type.
    /// </summary>
    public interface IFormatViewCollectionViewModel
    {
        string Type { get; }
        IEnumerable<IFormatView> Model { get; }
        Task<GenericResult> RefreshVM();
    }
}
