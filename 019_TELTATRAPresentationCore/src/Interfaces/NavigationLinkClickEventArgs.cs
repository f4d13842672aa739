/*
 * Carries the target of a navigation link click: workspace URI, link path, and optionally an item
 * id and display mode, all fixed at construction.
 */
using System;

namespace TELTATRA.PresentationCore.Interfaces
{
    public sealed class NavigationLinkClickEventArgs : EventArgs
    {
        public string WorkspaceUri { get; private set; }

        public string LinkPath { get; private set; }

        public Guid ItemId { get; private set; }

        public Enumerations.DisplayMode Mode { get; private set; }

        /// <summary>
        /// Without an item, ItemId is Guid.Empty and Mode is View, unlike the Edit default below.
        /// </summary>
        public NavigationLinkClickEventArgs(string workspaceUri, string linkPath) : this(workspaceUri, linkPath, Guid.Empty, Enumerations.DisplayMode.View) { }


        public NavigationLinkClickEventArgs(string workspaceUri, string linkPath, Guid itemId, Enumerations.DisplayMode mode = Enumerations.DisplayMode.Edit)
        {
            WorkspaceUri = workspaceUri;
            LinkPath = linkPath;
            ItemId = itemId;
            Mode = mode;
        }
    }
}
