/*
 * Raises WorkspacesInvalidated; OnWorkspacesInvalidated is the public way to trigger it.
 */
using System;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IInvalidateWorkspaces
    {
        event EventHandler<InvalidatedWorkspacesEventArgs> WorkspacesInvalidated;
        void OnWorkspacesInvalidated();
    }
}
