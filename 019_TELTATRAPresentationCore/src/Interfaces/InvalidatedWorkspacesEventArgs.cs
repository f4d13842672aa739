/*
 * Event data that carries a list of workspace path strings; the list is never null and starts
 * empty.
 */
using System;
using System.Collections.Generic;


namespace TELTATRA.PresentationCore.Interfaces
{
    public class InvalidatedWorkspacesEventArgs : EventArgs
    {
        public readonly List<string> InvalidatedWorkspaces = new List<string>();

        public InvalidatedWorkspacesEventArgs() { }

        public InvalidatedWorkspacesEventArgs(IEnumerable<string> linkPaths)
        {
            // A null argument leaves the list empty instead of throwing.
            if (linkPaths != null)
            {
                InvalidatedWorkspaces.AddRange(linkPaths);
            }
        }
    }
}
