/*
 * Base for navigation panes that raise NavigationRequested for their own links or pass on requests
 * from child controls unchanged. It also raises WorkspacesInvalidated. Both events start with an
 * empty delegate, so raising them never hits a null delegate.
 */
using System;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls
{
    /// <summary>
    /// Provides implementation of INavigationControl for navigation panes.
    /// </summary>
    public abstract class NavigationControlBase : ChildFocus, INavigationControl
    {
        /// <inheritdoc />
        public event EventHandler<NavigationLinkClickEventArgs> NavigationRequested = delegate { };

        /// <inheritdoc />
        public virtual void NavigationRequest(object sender, NavigationLinkClickEventArgs e)
        {
            // Keeps the original sender, so handlers see where the request came from rather than
            // this pane.
            OnNavigationRequested(sender, e);
        }

        /// <inheritdoc />
        public virtual void OnNavigatedTo()
        {
        }

        /// <summary>
        /// Raises NavigationRequested method with the given event arguments.
        /// </summary>
        /// <param name="path">The path to navigate to.</param>
        protected void OnNavigationRequested(string path)
        {
            // Requests raised by the pane itself name the pane as sender and pass an empty string
            // as the first argument.
            OnNavigationRequested(this, new NavigationLinkClickEventArgs(string.Empty, path));
        }

        /// <summary>
        /// Raises NavigationRequested method with the given event arguments.
        /// </summary>
        /// <param name="sender">The original sender of the call.</param>
        /// <param name="e">Any details of the event being bubbled up.</param>
        protected void OnNavigationRequested(object sender, NavigationLinkClickEventArgs e)
        {
            NavigationRequested(sender, e);
        }

        /// <inheritdoc />
        public event EventHandler<InvalidatedWorkspacesEventArgs> WorkspacesInvalidated = delegate { };

        /// <summary>
        /// Raises the WorkspacesInvalidated event.
        /// </summary>
        public void OnWorkspacesInvalidated()
        {
            // Always raises the event with a fresh, empty InvalidatedWorkspacesEventArgs.
            WorkspacesInvalidated(this, new InvalidatedWorkspacesEventArgs());
        }
    }
}
