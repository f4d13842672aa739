/*
 * Hosts one workspace inside the navigation frame, chosen by the "workspace" query value of the
 * page URI that NavCommand navigates to. On Loaded, OnNavigatedTo reads that value into a static
 * path and LoadWorkspace swaps the content, unhooking events from the old control and hooking the
 * new one. The path and the pending link arguments are static, so they are shared by every page
 * instance. NavigationRequested stores the link arguments before running the navigate command, and
 * the page loaded next uses them to select an item. WorkspacesInvalidated either resets the named
 * editor workspaces or asks for a full page refresh.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.Navigation.Strings.Resources;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.Navigation.UI.WPF.MainPage
{
    /// <summary>
    /// Navigation page responsible for containing all workspaces
    /// </summary>
    public partial class WorkspacePage : Page
    {
        /// <summary>
        /// Shared by all page instances; written in OnNavigatedTo and read through WorkspaceUri,
        /// both under the same lock.
        /// </summary>
        private static string _currentPath;

        private static readonly object _lock = new object();

        /// <summary>
        /// Gets the workspace URI.
        /// </summary>
        /// <value>
        /// The workspace URI.
        /// </value>
        public static string WorkspaceUri
        {
            get
            {
                lock (_lock)
                {
                    return _currentPath;
                }
            }
        }

        private void LoadWorkspace()
        {
            // A full refresh requested by WorkspacesInvalidated reloads the page through the
            // navigation service; the load below still runs.
            if (MainPage.RefreshPending)
            {
                RefreshPage();
            }
            // if the current workspace is a navigation control, UNHOOK events
            var workspace = Workspace.Content as INavigationControl;
            // Unhooking before the content is replaced stops the old control from raising
            // navigation requests into this page.
            if (workspace is not null)
            {
                workspace.NavigationRequested -= NavigationRequested;
            }

            // We need to UNSUBSCRIBE to wrksp events
            var invalidationControl = Workspace.Content as IInvalidateWorkspaces;
            if (invalidationControl is not null)
            {
                invalidationControl.WorkspacesInvalidated -= WorkspacesInvalidated;
            }

            // remove content
            Workspace.Content = null;
            // Editor workspaces are searched first, so a path exported in both lists resolves to
            // the editor; an editor whose value is not a UIElement yields null and falls through
            // to the generic search.
            try
            {
                // attempts to locate IEditorWorkspace
                UIElement element =
                    MainPage.Instance.EditorWorkSpaces.Where(o => o.Metadata.Path == _currentPath)
                        .Select(o => o.Value)
                        .FirstOrDefault() as UIElement;

                // attempts to locate INavigationControl
                if (element is null)
                {
                    element =
                        MainPage.Instance.GenericWorkSpaces
                            .Where(o => o.Metadata.Path == _currentPath)
                            .Select(o => o.Value)
                            .FirstOrDefault() as UIElement;

                    // load a 'page not found' label
                    if (element is null)
                    {
                        // Any path with no matching workspace shows a centered "page not found"
                        // label instead of an empty area.
                        element = new Label
                        {
                            Content = NavigationStringResources.Message_PageNotFound,
                            VerticalAlignment = VerticalAlignment.Center,
                            HorizontalAlignment = HorizontalAlignment.Center
                        };
                    }
                }

                // Hook up workspace events
                if (element is INavigationControl navigationControl)
                {
                    navigationControl.NavigationRequested += NavigationRequested;
                    // OnNavigatedTo runs after the handler is attached, so a request raised during
                    // it is already caught.
                    navigationControl.OnNavigatedTo();
                }
                if (element is IInvalidateWorkspaces invalidateWorkspaces)
                {
                    invalidateWorkspaces.WorkspacesInvalidated += WorkspacesInvalidated;
                }

                // now set the workspace
                Workspace.Content = element;
            }
            catch (Exception ex)
            {
                // Content was cleared before the try, so a failure here leaves the workspace area
                // empty.
                Logger.LogException(ex);
            }
        }


        /// <summary>
        /// Holds the link that started the current navigation until the next loaded page applies
        /// its item selection and mode.
        /// </summary>
        private static NavigationLinkClickEventArgs navLinkArgs;

        private static void NavigationRequested(object sender, NavigationLinkClickEventArgs args)
        {
            navLinkArgs = args;
            // The arguments are stored before the check, and the command rejects an empty LinkPath
            // or a navigation already in progress.
            if (MainPage.NavigateCommand.CanExecute(args.LinkPath))
            {
                MainPage.NavigateCommand.Execute(args);
            }
        }

        private void RefreshPage()
        {
           // Without a navigation service the null-conditional skips the refresh.
           NavigationService?.Refresh();
        }

        private void WorkspacesInvalidated(object sender, InvalidatedWorkspacesEventArgs args)
        {
            // A null or empty list is treated as "everything changed": a refresh is marked pending
            // and the dialog callback refreshes the page.
            if (args?.InvalidatedWorkspaces is null || !args.InvalidatedWorkspaces.Any())
            {
                MainPage.RefreshPending = true;
                DialogHelper.DisplayDialog(NavigationStringResources.Label_RefreshRequired,
                    NavigationStringResources.Message_OperationCompletedRefreshing, DialogStyle.OK, (o, eventArgs) =>
                    {
                        RefreshPage();
                    });
                return;
            }
            try
            {
                foreach (var path in (args.InvalidatedWorkspaces == null || !args.InvalidatedWorkspaces.Any()) ? MainPage.VisitedWorkSpaces : args.InvalidatedWorkspaces)
                {
                    // Only editor workspaces are reset; a path with no editor match gives null and
                    // is skipped.
                    IEditorWorkspace workspace = MainPage.Instance.EditorWorkSpaces.Where(o => o.Metadata.Path == path).Select(o => o.Value).FirstOrDefault();
                    workspace?.Reset();
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // If any reset fails, the page falls back to a full refresh.
                RefreshPage();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspacePage"/> class.
        /// </summary>
        public WorkspacePage()
        {
            InitializeComponent();
            Loaded += (sender, args) => OnNavigatedTo();
        }

        private void OnNavigatedTo()
        {
            // The lock serialises the path update and the content load against WorkspaceUri
            // readers.
            lock (_lock)
            {
                _currentPath = GetCurrentPath();
                // NavCommand maps "/" to "/HOME", and this maps it back, so the home workspace is
                // looked up under "/".
                if ("/HOME" == _currentPath)
                {
                    _currentPath = "/";
                }
                LoadWorkspace();
                if (navLinkArgs is not null)
                {
                    // An empty ItemId means the link carries no item to select.
                    if (!navLinkArgs.ItemId.Equals(Guid.Empty))
                    {
                        var workspace = (Workspace.Content as IEditorWorkspace);
                        if (workspace is null)
                        {
                            // Selection needs an editor workspace; otherwise the pending link is
                            // discarded.
                            navLinkArgs = null;
                            return;
                        }
                        workspace.SetCurrentSelection(navLinkArgs.ItemId, (sender, eventArgs) =>
                        {
                            // The mode is applied and the link cleared only once the selection
                            // callback runs.
                            workspace.Mode = navLinkArgs.Mode;
                            navLinkArgs = null;
                        });
                    }
                }
            }
        }

        private string GetCurrentPath()
        {
            // For example, "/MainPage/WorkspacePage.xaml?workspace=/Reports" splits into two
            // parts, and the key match is case-insensitive, so "/Reports" is returned; a URI with
            // no '?' or more than one gives "/HOME".
            string queryString = NavigationService.Source.ToString();
            string[] elements = queryString.Split('?');
            if (elements.Length != 2)
            {
                return "/HOME";
            }
            string[] pathValues = elements[1].Split('&');
            foreach (string s in pathValues)
            {
                // get path key and actual path
                if (s.StartsWith("workspace=", StringComparison.OrdinalIgnoreCase))
                {
                    // Only the text between the first and second '=' is returned.
                    return s.Split('=')[1];
                }
            }
            return "/HOME";
        }
    }
}
