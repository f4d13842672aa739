/*
 * Adds a navigation-request event and an OnNavigatedTo call to workspace invalidation.
 */
using System;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface INavigationControl : IInvalidateWorkspaces
    {
        event EventHandler<NavigationLinkClickEventArgs> NavigationRequested;
        void OnNavigatedTo();
    }
}
