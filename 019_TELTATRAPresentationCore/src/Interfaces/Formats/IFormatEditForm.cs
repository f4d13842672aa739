namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    /// <summary>
    /// The edit form of a module's formats, as the format workspace drives it.
    /// </summary>
    public interface IFormatEditForm
    {
        void RefreshXslt();
        void OnNavigatedTo();
    }
}
