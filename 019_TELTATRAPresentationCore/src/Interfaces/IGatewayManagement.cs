namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// What a module exports to edit its gateways: the edit form and the collection editor.
    /// </summary>
    public interface IGatewayManagement
    {
        IEditorForm EditorForm { get; }
        IGatewayCollectionEditor Editor { get; }
    }
}
