using System;

namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// Where an exported workspace sits in the navigation menu.
    /// </summary>
    public interface IWorkspaceMetadata
    {
        string Path { get; }
        int PathRank { get; }
        Type WorkspaceInfoType { get; }
    }
}
