/*
 * The edit view model of one format, which also reports the format's type, its utilizers, and a
 * flag for whether those are loading.
 */
using System.Collections.Generic;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    public interface IFormatEditViewModel : Interfaces.IWin911InstanceViewModel<IFormatEditViewModel, IFormatEdit>
    {
        string Type { get; }
        IEnumerable<UtilizerDto> Utilizers { get; }
        bool UtilizersLoading { get; }
    }
}
