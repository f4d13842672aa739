using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    public interface IFormatEditViewModel : Interfaces.IWin911InstanceViewModel<IFormatEditViewModel, IFormatEdit>
    {
        string Type { get; }
    }
}
