/*
 * Hosts workspace content inside a GenericWorkspaceTemplate and exposes the template's busy
 * indicator and form container. It also raises navigation and workspace-invalidation events on
 * behalf of callers, and offers empty virtual hooks that subclasses override.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.PresentationCore.Controls;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Workspaces
{
    public class GenericWorkspace : TemplateControl<GenericWorkspaceTemplate>, INavigationControl, IInvalidateWorkspaces
    {


        #region Events

        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers never
        /// throws a null reference.
        /// </summary>
        public event EventHandler<NavigationLinkClickEventArgs> NavigationRequested = delegate { };
        public event EventHandler<InvalidatedWorkspacesEventArgs> WorkspacesInvalidated = delegate { };


        #endregion

        public GenericWorkspace() 
        {
            // The busy indicator shows the license-loading message from the moment the workspace
            // is built.
            this.BusyIndicator.BusyContent = TELTATRA.StringResourceCore.Resources.StringResources.Message_LoadingLicense;
        }

        #region Events
        public void OnNavigationRequested(NavigationLinkClickEventArgs e)
        {
            this.NavigationRequested(this, e);
        }
        #endregion

        /// <summary>
        /// Empty by default; subclasses supply the forward-button behaviour.
        /// </summary>
        protected virtual void ForwardButton_Click(object sender, RoutedEventArgs e)
        {        
        }

        public virtual void OnNavigatedTo()
        {
        }

        /// <summary>
        /// Raises the event with a null workspace list.
        /// </summary>
        public void OnWorkspacesInvalidated()
        {
            this.OnWorkspacesInvalidated(null);
        }

        public void OnWorkspacesInvalidated(IEnumerable<string> invalidatedWorkspaces)
        {
            this.WorkspacesInvalidated(this, new InvalidatedWorkspacesEventArgs(invalidatedWorkspaces));
        }


        /// <summary>
        /// Forwards to the template's indicator, so ContentControl must be set before this is read.
        /// </summary>
        public RadBusyIndicator BusyIndicator
        {
            get { return this.ContentControl.BusyIndicator; }
        }

        /// <summary>
        /// Gives subclasses the template's presenter for editor forms.
        /// </summary>
        public ContentPresenter EditorFormContainer
        {
            get { return this.ContentControl.FormContainer; }
        }
    }
}
