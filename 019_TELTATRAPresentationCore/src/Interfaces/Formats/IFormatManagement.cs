namespace TELTATRA.PresentationCore.Interfaces.Formats
{
    /// <summary>
    /// What a module exports to edit its formats: the edit form and the collection editor.
    /// </summary>
    public interface IFormatManagement
    {
        Interfaces.IEditorForm EditorForm { get; }
        IFormatCollectionEditor FormatCollectionEditor { get; }
        IFormatEditForm FormatEditForm { get; }
    }
}
