/*
 * Hosts a single workspace inside a WPF page, chosen by the workspace query parameter of the
 * navigation source. On Loaded, OnNavigatedTo stores that path in the static _currentPath under
 * _lock. LoadWorkspace then looks the path up among MainPage's editor workspaces, then its generic
 * ones, and falls back to a not-found label. The loaded content's NavigationRequested and
 * WorkspacesInvalidated events are wired to this page and unwired before the content is replaced.
 * Link arguments saved by NavigationRequested are applied to the next editor workspace that loads,
 * and a failed load is retried when MainPage's editor workspace collection changes.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Helpers;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.Navigation.UI.WPF.Resources;

namespace TELTATRA.Navigation.UI.WPF.MainPage
{
    /// <summary>
    /// Interaction logic for WorkspacePage.xaml
    /// </summary>
    public partial class WorkspacePage : Page
    {
        /// <summary>
        /// Guards _currentPath and every workspace load; because it is static, all WorkspacePage
        /// instances share it.
        /// </summary>
        private static readonly object _lock = new object();

        private static string _currentPath;
        /// <summary>
        /// Set when the last load found no matching workspace or threw; ReloadIfError reloads only
        /// while it is true.
        /// </summary>
        private bool _errorLoading;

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

        /// <summary>
        /// Static hand-off from NavigationRequested to the next OnNavigatedTo, carrying the item to
        /// select and the mode to set.
        /// </summary>
        private static NavigationLinkClickEventArgs navLinkArgs;

        private void LoadWorkspace()
        {
            // A refresh requested earlier by WorkspacesInvalidated is carried out before new
            // content is built.
            if (MainPage.RefreshPending)
            {
                RefreshPage();
            }

            // Handlers are detached from the outgoing content so it no longer drives this page
            // once replaced.
            if (Workspace.Content is INavigationControl navigationControl)
            {
                navigationControl.NavigationRequested -= NavigationRequested;
            }

            if (Workspace.Content is IInvalidateWorkspaces invalidWorkspaces)
            {
                invalidWorkspaces.WorkspacesInvalidated -= WorkspacesInvalidated;
            }	       

            Workspace.Content = null;
            _errorLoading = false;
            try
            {
                // Editor workspaces are searched first, so they take priority over a generic
                // workspace registered at the same path.
                UIElement content = MainPage.EditorWorkSpaces.Where(o => o.Metadata.Path == _currentPath).Select(o => o.Value).FirstOrDefault() as UIElement;

                if (content == null)
                {
                    content = MainPage.GenericWorkSpaces.Where(o => o.Metadata.Path == _currentPath).Select(o => o.Value).FirstOrDefault() as UIElement;

                    if (content == null)
                    {
                        // The label is shown but the error flag stays set, so a later change to
                        // the editor workspace list retries the load.
                        _errorLoading = true;
                        content = new System.Windows.Controls.Label
                            {
                                Content = NavigationStringResources.Message_PageNotFound,
                                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                            };
                    }
                }
                else
                    _errorLoading = false;

                if (content is INavigationControl navigationContent)
                {
                    navigationContent.NavigationRequested += NavigationRequested;
                    // OnNavigatedTo is called before the content becomes Workspace.Content.
                    navigationContent.OnNavigatedTo();
                }

                if (content is IInvalidateWorkspaces refreshContent)
                {
                    refreshContent.WorkspacesInvalidated += WorkspacesInvalidated;
                }

                Workspace.Content = content;
            }
            catch (Exception ex)
            {
                // On any exception Workspace.Content stays null and the flag marks the load for a
                // retry.
                Logger.LogException(ex);

                _errorLoading = true;
            }
        }

        private static void NavigationRequested(object sender, NavigationLinkClickEventArgs args)
        {
            // Stored before executing so that OnNavigatedTo can read the item and mode when the
            // target page loads.
            navLinkArgs = args;
            // CanExecute is checked with the link path, while Execute receives the whole arguments
            // object.
            if (MainPage.NavigateCommand.CanExecute(args.LinkPath))
            {
                MainPage.NavigateCommand.Execute(args);
            }
        }

        private void RefreshPage()
        {
            NavigationService?.Refresh();
        }

        private void WorkspacesInvalidated(object sender, InvalidatedWorkspacesEventArgs args)
        {
            // A null or empty list names no specific workspaces, so the whole page is marked for
            // refresh and RefreshPage runs from the confirmation dialog's callback.
            if (args == null || args.InvalidatedWorkspaces == null || !args.InvalidatedWorkspaces.Any())
            {
                MainPage.RefreshPending = true;
                DialogHelper.DisplayDialog(NavigationStringResources.Label_RefreshRequired, NavigationStringResources.Message_OperationCompletedRefreshing, DialogStyle.Confirmation, (o, eventArgs) => RefreshPage());
            }
            else
            {
                try
                {
                    // Only editor workspaces whose path is listed are reset; paths with no editor
                    // workspace are skipped.
                    foreach (var path in args.InvalidatedWorkspaces ?? MainPage.VisitedWorkSpaces)
                    {
                        var workspace = MainPage.EditorWorkSpaces
                            .Where(o => o.Metadata.Path == path)
                            .Select(o => o.Value)
                            .FirstOrDefault();
                        workspace?.Reset();
                    }
                }
                catch (Exception ex)
                {
                    // If any reset throws, the whole page is refreshed instead.
                    Logger.LogException(ex);
                    RefreshPage();
                }
            }
        }

        public WorkspacePage()
        {
            InitializeComponent();

            // Removing the handler before adding it keeps a single subscription when Loaded fires
            // more than once.
            Loaded += (sender, args) =>
            {
                MainPage.EditorWorkSpaces.CollectionChanged -= EditorWorkSpacesChanged;
                MainPage.EditorWorkSpaces.CollectionChanged += EditorWorkSpacesChanged;
            };
            Unloaded += (sender, args) => MainPage.EditorWorkSpaces.CollectionChanged -= EditorWorkSpacesChanged;
            // Added after the subscription handler, so the collection is already watched when the
            // first load runs.
            Loaded += (sender, args) => OnNavigatedTo();
        }

        private void EditorWorkSpacesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ReloadIfError();
        }

        /// <summary>
        /// Takes the lock so that a retry cannot interleave with the load in OnNavigatedTo.
        /// </summary>
        private void ReloadIfError()
        {
            lock (_lock)
            {
                if (_errorLoading)
                    LoadWorkspace();
            }
        }

        private void OnNavigatedTo()
        {
            lock (_lock)
            {
                _currentPath = GetCurrentPath();
                // The home path is stored as the root path "/" for the workspace lookup.
                if ("/HOME" == _currentPath)
                    _currentPath = "/";
                LoadWorkspace();

                if (navLinkArgs != null)
                {
                    // An empty ItemId leaves the stored arguments in place.
                    if (navLinkArgs.ItemId != Guid.Empty)
                    {
                        if (Workspace.Content is IEditorWorkspace workspace)
                        {
                            // The mode is applied and the arguments cleared only once the
                            // selection callback runs.
                            workspace.SetCurrentSelection(navLinkArgs.ItemId, (sender, eventArgs) =>
                            {
                                workspace.Mode = navLinkArgs.Mode;
                                navLinkArgs = null;
                            });
                        }
                        else
                        {
                            // Content that is not an editor workspace cannot take a selection, so
                            // the arguments are dropped.
                            navLinkArgs = null;
                        }
                    }
                }
            }
        }

        private string GetCurrentPath()
        {
            // Exactly one '?' is expected; a source with no query or with more than one '?' gives
            // "/HOME".
            string[] pathway = NavigationService.Source.ToString().Split('?');
            if (pathway.Length != 2) return "/HOME";

            // Example: the query "a=1&workspace=/Formats" returns "/Formats"; the key match
            // ignores case, and the value is the text between the first and second '='.
            foreach (var query in pathway[1].Split('&'))
            {
                if (query.StartsWith("workspace=", StringComparison.OrdinalIgnoreCase))
                {
                    return query.Split('=')[1];
                }
            }

            // Also the result when a query exists but has no workspace key.
            return "/HOME";
        }
    }
}
