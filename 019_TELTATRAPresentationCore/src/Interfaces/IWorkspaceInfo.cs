namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// The title and icon a workspace shows in the navigation menu.
    /// </summary>
    public interface IWorkspaceInfo
    {
        string Title { get; }
        object Icon { get; }
    }
}
