/*
 * Runs the application's main window as a single static instance. Its constructor restores the
 * saved window size and position, then merges imported resource dictionaries into the application
 * resources. It also creates the static NavigateCommand on the workspace frame and binds the
 * startup status view model. BuildMenu collects the metadata of both imported workspace
 * collections for the navigation control, and OnClosing writes the window geometry back to the
 * stored settings. NavCommand turns a path or a link click into a frame navigation to
 * WorkspacePage and records each visited path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;
using TELTATRA.Navigation.UI.WPF.Helpers;
using TELTATRA.Navigation.UI.WPF.Resources;
using TELTATRA.Navigation.UI.WPF.Startup;
using TELTATRA.PresentationCore.Interfaces;
using ImportManyAttribute = System.ComponentModel.Composition.ImportManyAttribute;

namespace TELTATRA.Navigation.UI.WPF.MainPage
{
	public partial class MainPage : IDisposable
	{
		private ModulesStatusViewModel _modulesStatusViewModel;

		/// <summary>
		/// Paths that NavCommand.Execute has navigated to, each added once.
		/// </summary>
		public static List<string> VisitedWorkSpaces { get; } = new List<string>();

		/// <summary>
		/// Built when the type is first used; the constructor is private, so every static accessor
		/// below reads its collections from this instance.
		/// </summary>
		public static MainPage Instance { get; } = new MainPage();

		public static bool RefreshPending { get; set; }

		/// <summary>
		/// AddResourceAndOverride keeps this dictionary last among the merged dictionaries, so its
		/// keys take precedence over imported ones at lookup.
		/// </summary>
		public static OverridePresentationResourceDictionary OverridePresentationResourceDictionary { get; set; } = new OverridePresentationResourceDictionary();
		/// <summary>
		/// Filled by MEF composition and may change later because recomposition is allowed; Lazy
		/// lets BuildMenu read Metadata without creating the workspace.
		/// </summary>
		[ImportMany(AllowRecomposition = true, RequiredCreationPolicy = CreationPolicy.NonShared)]
		public ObservableCollection<Lazy<IEditorWorkspace, IWorkspaceMetadata>> EditorWorkSpacesComposition = new ObservableCollection<Lazy<IEditorWorkspace, IWorkspaceMetadata>>();

		public static ObservableCollection<Lazy<IEditorWorkspace, IWorkspaceMetadata>> EditorWorkSpaces => Instance.EditorWorkSpacesComposition;

		[ImportMany(AllowRecomposition = true, RequiredCreationPolicy = CreationPolicy.NonShared)]
		public ObservableCollection<Lazy<INavigationControl, IWorkspaceMetadata>> GenericWorkSpacesComposition = new ObservableCollection<Lazy<INavigationControl, IWorkspaceMetadata>>();

		public static ObservableCollection<Lazy<INavigationControl, IWorkspaceMetadata>> GenericWorkSpaces => Instance.GenericWorkSpacesComposition;

		/// <summary>
		/// Exports named "ApplicationResources"; the handler attached in the constructor mirrors
		/// each change of this collection into the application's merged dictionaries.
		/// </summary>
		[ImportMany("ApplicationResources", typeof(ResourceDictionary), AllowRecomposition = true)]
		public ObservableCollection<ResourceDictionary> ResourceDictionaries { get; set; } = new ObservableCollection<ResourceDictionary>();

		/// <summary>
		/// Static so menu code can navigate without holding the window; set once by the
		/// constructor.
		/// </summary>
		public static NavCommand NavigateCommand { get; private set; }

		private MainPage()
		{
			InitializeComponent();
			LoadSizeAndPosition();

			RadWindowInteropHelper.SetAllowTransparency(Win911RadWindow, false);

			// Removals drop a dictionary only if it is merged, and additions skip one already
			// merged, so a duplicate export is not added twice.
			ResourceDictionaries.CollectionChanged += (o, e) =>
			{
				if (e.OldItems != null)
					foreach (ResourceDictionary resourceDictionary in e.OldItems)
						if (Application.Current.Resources.MergedDictionaries.Contains(resourceDictionary))
							Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);

				if (e.NewItems != null)
					foreach (ResourceDictionary resourceDictionary in e.NewItems)
						if (!Application.Current.Resources.MergedDictionaries.Contains(resourceDictionary))
							AddResourceAndOverride(resourceDictionary);
			};

			// Needs the frame created by InitializeComponent, so it must follow that call.
			NavigateCommand = new NavCommand(NavigationControl.WorkspaceFrame);

			_modulesStatusViewModel = new ModulesStatusViewModel();
			// When startup finishes, the StartupCompleted storyboard plays and the patent
			// information is shown.
			_modulesStatusViewModel.StartupCompleted += HandleStartupCompleted;
			StatusView.DataContext = _modulesStatusViewModel;
		}

		/// <summary>
		/// Adds the dictionary, then removes and re-adds the override so it stays last; for example
		/// merged [A, Override] plus B becomes [A, B, Override].
		/// </summary>
		private static void AddResourceAndOverride(ResourceDictionary resourceDictionary)
		{
			Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
			if (Application.Current.Resources.MergedDictionaries.Contains(OverridePresentationResourceDictionary))
				Application.Current.Resources.MergedDictionaries.Remove(OverridePresentationResourceDictionary);
			Application.Current.Resources.MergedDictionaries.Add(OverridePresentationResourceDictionary);
		}

		private void HandleStartupCompleted(object sender, System.EventArgs e)
		{
			(FindResource("StartupCompleted") as System.Windows.Media.Animation.Storyboard)?.Begin();
			UpdatePatentVisibility(Visibility.Visible);
		}

		private void HandleMainPageOnClosed(object sender, WindowClosedEventArgs e)
		{
			// Stops the status view model's work once the window has closed.
			_modulesStatusViewModel.Stop();
		}

		private void LoadSizeAndPosition()
		{
			// Zero height and width means no saved geometry, so the window opens maximized and the
			// stored position is ignored.
			if (NavigationStoredUserSettings.Configuration.Height == 0 && NavigationStoredUserSettings.Configuration.Width == 0)
			{
				WindowState = WindowState.Maximized;
				return;
			}

			// NaN in either dimension falls back to 1280×720, but the stored Top and Left are
			// still applied.
			if (double.IsNaN(NavigationStoredUserSettings.Configuration.Height) || double.IsNaN(NavigationStoredUserSettings.Configuration.Width))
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
		/// Pulls the window back when its centre lies past the bottom or right of the virtual
		/// screen; e.g. screen top 0, height 1080, Height 720, Top 800: 800+360 &gt; 1080, so Top
		/// becomes 360. A position above or left of the virtual screen origin is set to 0.
		/// </summary>
		public void MoveIntoView()
		{
			if (Top + Height / 2 > SystemParameters.VirtualScreenHeight + SystemParameters.VirtualScreenTop)
			{
				Top = SystemParameters.VirtualScreenHeight + SystemParameters.VirtualScreenTop - Height;
			}
			if (Left + Width / 2 > SystemParameters.VirtualScreenWidth + SystemParameters.VirtualScreenLeft)
			{
				Left = SystemParameters.VirtualScreenWidth + SystemParameters.VirtualScreenLeft - Width;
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
		/// Saves the current geometry before the base closing logic runs, so LoadSizeAndPosition
		/// restores it next time.
		/// </summary>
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
		/// Editor workspace metadata comes before generic workspace metadata; Menu.BuildMenu throws
		/// if the combined list is empty.
		/// </summary>
		public void BuildMenu()
		{
			var items = new List<IWorkspaceMetadata>();

			items.AddRange(EditorWorkSpacesComposition.Select(m => m.Metadata));
			items.AddRange(GenericWorkSpacesComposition.Select(m => m.Metadata));

			NavigationControl.BuildMenu(items);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the managed view model is released; with disposing false nothing happens.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_modulesStatusViewModel?.Dispose();
			}
		}
	}

	/// <summary>
	/// Navigates the workspace frame and is disabled while a navigation is in progress.
	/// </summary>
	public class NavCommand : ICommand
	{
		private readonly Frame _frame;

		/// <summary>
		/// False only while Execute runs, so bound controls see the command as unavailable during
		/// navigation.
		/// </summary>
		private bool _canExecute = true;

		public NavCommand(Frame frame)
		{
			_frame = frame;
		}

		/// <summary>
		/// Only a non-empty string parameter passes here, although Execute also accepts
		/// NavigationLinkClickEventArgs.
		/// </summary>
		public bool CanExecute(object parameter)
		{
			return _canExecute && !string.IsNullOrEmpty(parameter as string);
		}

		/// <summary>
		/// Empty delegates let the raise helpers invoke these events without a null check.
		/// </summary>
		public event EventHandler CanExecuteChanged = delegate { };
		public event EventHandler<NavigationLinkClickEventArgs> NavigationExecuted = delegate { };


		public void Execute(object parameter)
		{
			_canExecute = false;
			OnCanExecuteChanged();

			var navSource = parameter as NavigationLinkClickEventArgs;
			var url = navSource?.LinkPath ?? parameter as string;
			// Null, blank or "/" becomes "/HOME"; "/Contact" navigates to
			// WorkspacePage.xaml?workspace=/Contact.
			var finalPath = string.IsNullOrWhiteSpace(url) || url == "/" ? "/HOME" : url;
			try
			{
				_frame.Navigate(new Uri($"/MainPage/WorkspacePage.xaml?workspace={finalPath}", UriKind.Relative));

				// Listeners receive the original click arguments when there are any; otherwise the
				// path is wrapped in new arguments with an empty first value.
				if (navSource != null)
					OnNavigationExecuted(navSource);
				else
					OnNavigationExecuted(finalPath);

				if (!MainPage.VisitedWorkSpaces.Contains(finalPath))
					MainPage.VisitedWorkSpaces.Add(finalPath);
			}
			catch (Exception e)
			{
				// A failed navigation is only logged; the command is still re-enabled below.
				TELTATRA.BusinessCore.Helpers.Logger.LogException(e);
			}

			_canExecute = true;
			OnCanExecuteChanged();
		}

		private void OnNavigationExecuted(NavigationLinkClickEventArgs args)
		{
			NavigationExecuted(this, args);
		}

		private void OnNavigationExecuted(string path)
		{
			NavigationExecuted(this, new NavigationLinkClickEventArgs(string.Empty, path));
		}

		private void OnCanExecuteChanged()
		{
			CanExecuteChanged(this, null);
		}
	}
}
