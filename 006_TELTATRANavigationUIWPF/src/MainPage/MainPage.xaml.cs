using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls.Navigation;
using Telerik.Windows.Controls;
using TELTATRA.Navigation.UI.WPF.Helpers;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.Navigation.UI.WPF.Startup;
using TELTATRA.PresentationCore.Attributes;
using TELTATRA.PresentationCore.Interfaces;
using TELTATRA.PresentationCore.Resources;
using static System.String;
using Binding = System.Windows.Data.Binding;

namespace TELTATRA.Navigation.UI.WPF.MainPage
{
    /// <summary>
    /// The TELTATRA main shell for the application provides a UI representation of application segments loaded into a navigation window.
    /// </summary>
    public partial class MainPage : IDisposable
    {
        private ModulesStatusViewModel _modulesStatusViewModel;
        private MessageBannerViewModel _messageBannerViewModel;

        /// <summary>
        /// Gets or sets the override presentation resource dictionary. This is used to change values defined in the presentation style dictionaries
        /// </summary>
        /// <value>
        /// The override presentation resource dictionary.
        /// </value>
        public static OverridePresentationResourceDictionary OverridePresentationResourceDictionary { get; set; } = new OverridePresentationResourceDictionary();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static MainPage Instance { get; } = new MainPage();

        /// <summary>
        /// Gets a collection all workspaces which have been navigated so far i.e. visited
        /// </summary>
        public static List<string> VisitedWorkSpaces { get; } = new List<string>();

        /// <summary>
        /// Gets or sets a value indicating whether [refresh pending].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [refresh pending]; otherwise, <c>false</c>.
        /// </value>
        public static bool RefreshPending { get; set; }

        /// <summary>
        /// Gets or sets a collection of workspaces that were exported with an <see cref="EditorWorkspaceExportAttribute"/>.
        /// </summary>
        public List<Lazy<IEditorWorkspace, EditorWorkspaceExportAttribute>> EditorWorkSpaces { get; set; } =
            new List<Lazy<IEditorWorkspace, EditorWorkspaceExportAttribute>>();

        /// <summary>
        /// Gets or sets a collection of workspaces that were exported with a <see cref="GenericWorkspaceExportAttribute"/>.
        /// </summary>
        public List<Lazy<INavigationControl, GenericWorkspaceExportAttribute>> GenericWorkSpaces { get; set; } =
            new List<Lazy<INavigationControl, GenericWorkspaceExportAttribute>>();

        /// <summary>
        /// Navigates to the workspace contained in the parameter
        /// </summary>
        /// <value>
        /// The navigate command.
        /// </value>
        public static NavCommand NavigateCommand { get; private set; }

        private MainPage()
        {
            InitializeComponent();
            LoadSizeAndPosition();
            RadWindowInteropHelper.SetAllowTransparency(Win911RadWindow, false);
            NavigateCommand = new NavCommand(NavigationControl.WorkspaceFrame);
            _modulesStatusViewModel = new ModulesStatusViewModel();
            _messageBannerViewModel = new MessageBannerViewModel();
            _modulesStatusViewModel.StartupCompleted += HandleStartupCompleted;
            StatusView.DataContext = _modulesStatusViewModel;
            SubscriptionLicenseBanner.DataContext = _messageBannerViewModel;
            FontFamily = new FontFamily("Century Gothic");
        }

        public static void AddResourceAndOverride(ResourceDictionary resourceDictionary)
        {
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            if (Application.Current.Resources.MergedDictionaries.Contains(OverridePresentationResourceDictionary))
            {
                Application.Current.Resources.MergedDictionaries.Remove(OverridePresentationResourceDictionary);
            }

            Application.Current.Resources.MergedDictionaries.Add(OverridePresentationResourceDictionary);
        }

        private void HandleStartupCompleted(object sender, EventArgs e)
        {
            ((Storyboard) FindResource("StartupCompleted"))?.Begin(this);
            UpdatePatentVisibility(Visibility.Visible);
        }

        private void HandleMainPageOnClosed(object sender, WindowClosedEventArgs e)
        {
            _modulesStatusViewModel.Stop();
        }

        private void LoadSizeAndPosition()
        {
            if (NavigationStoredUserSettings.Configuration.Height == 0 && NavigationStoredUserSettings.Configuration.Width == 0)
            {
                WindowState = WindowState.Maximized;
                return;
            }
            if (double.IsNaN(NavigationStoredUserSettings.Configuration.Height) ||
                double.IsNaN(NavigationStoredUserSettings.Configuration.Width))
            {
                Height = 720;
                Width = 1280;
            }
            else
            {
                Height = NavigationStoredUserSettings.Configuration.Height;
                Width = NavigationStoredUserSettings.Configuration.Width;
            }

            Top = NavigationStoredUserSettings.Configuration.Top;
            Left = NavigationStoredUserSettings.Configuration.Left;
            WindowState = NavigationStoredUserSettings.Configuration.Maximized ? WindowState.Maximized : WindowState.Normal;
            MoveIntoView();
        }

        /// <summary>
        /// Moves the window into the visible screen area.
        /// </summary>
        public void MoveIntoView()
        {
            if ((Top + Height / 2) > SystemParameters.VirtualScreenHeight + SystemParameters.VirtualScreenTop)
            {
                Top = (SystemParameters.VirtualScreenHeight + SystemParameters.VirtualScreenTop) - Height;
            }

            if ((Left + Width / 2) > SystemParameters.VirtualScreenWidth + SystemParameters.VirtualScreenLeft)
            {
                Left = (SystemParameters.VirtualScreenWidth + SystemParameters.VirtualScreenLeft) - Width;
            }

            if (Top < SystemParameters.VirtualScreenTop)
            {
                Top = 0;
            }

            if (Left < SystemParameters.VirtualScreenLeft)
            {
                Left = 0;
            }
        }

        /// <summary>
        /// Stores the current size and position of the window
        /// </summary>
        /// <returns>The result of the base implementation.</returns>
        protected override bool OnClosing()
        {
            NavigationStoredUserSettings.Configuration.Height = Height;
            NavigationStoredUserSettings.Configuration.Width = Width;
            NavigationStoredUserSettings.Configuration.Top = Top;
            NavigationStoredUserSettings.Configuration.Left = Left;
            NavigationStoredUserSettings.Configuration.Maximized = WindowState == WindowState.Maximized;
            return base.OnClosing();
        }

        public void UpdatePatentVisibility(Visibility visibility)
        {
            PatentInformation.Visibility = visibility;
        }

        /// <summary>
        /// Builds the navigation menu from the metadata of the exported workspaces.
        /// </summary>
        public void BuildMenu()
        {
            List<IWorkspaceMetadata> menuContainedWorkspaces = new List<IWorkspaceMetadata>();
            menuContainedWorkspaces.AddRange(EditorWorkSpaces.Select(m=>m.Metadata));
            menuContainedWorkspaces.AddRange(GenericWorkSpaces.Select(m=>m.Metadata));
            NavigationControl.BuildMenu(menuContainedWorkspaces);
        }
        
        #region Idisposable Support

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _modulesStatusViewModel?.Dispose();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
