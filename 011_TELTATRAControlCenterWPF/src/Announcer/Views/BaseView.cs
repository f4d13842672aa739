/*
 * Serves as the common base for announcer views: it connects each view to its view model and shows
 * modal message boxes through Telerik RadWindow. When the DataContext changes, the previous
 * BaseViewModel is disposed and the new one receives this view as its Dialog, so view-model code
 * can raise alerts, confirmations, success and error boxes without touching WPF directly. Each
 * dialog wraps its text in a TextBlock colored with the theme's marker color. It is owned by the
 * main window when one exists, and any exception from RadWindow is logged rather than propagated.
 * A static helper opens the help PDF through explorer.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.ControlCenter.WPF.Announcer.Interfaces;
using TELTATRA.ControlCenter.WPF.Base;
using TELTATRA.ControlCenter.WPF.Announcer.ViewModels;
using TELTATRA.ControlCenter.WPF.Resources;

namespace TELTATRA.ControlCenter.WPF.Announcer.Views;

public class BaseView : WIN911BaseView, IDialog
{
	/// <summary>
	/// Routes DataContext changes to the view-model handoff; all other property changes only go
	/// through the base implementation.
	/// </summary>
	protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
	{
		base.OnPropertyChanged(e);
		if (e.Property == FrameworkElement.DataContextProperty)
		{
			this.OnDataContextChanged(e);
		}
	}

	/// <summary>
	/// Disposal errors are logged and swallowed so that a failing old view model cannot stop the
	/// new one from being wired up. A null or non-BaseViewModel new context leaves nothing to
	/// assign.
	/// </summary>
	private void OnDataContextChanged(DependencyPropertyChangedEventArgs e)
	{
		try
		{
			(e.OldValue as BaseViewModel)?.Dispose();
		}
		catch (Exception ex)
		{
			Logger.LogException((Exception)ex);
		}
		if (!(e.NewValue is BaseViewModel baseViewModel))
		{
			return;
		}
		// Gives the view model this view as its dialog service, which is how view-model code
		// reaches the Show methods below.
		baseViewModel.Dialog = this;
	}

	/// <summary>
	/// Instance wrapper over the static ShowAlert, so callers holding only the dialog reference can
	/// show a plain alert.
	/// </summary>
	public void Show(string title, string message)
	{
		BaseView.ShowAlert(title, message);
	}

	/// <summary>
	/// The callback becomes the Closed handler, so the caller learns which button was pressed from
	/// the WindowClosedEventArgs rather than from a return value.
	/// </summary>
	public void ShowOkCancel(string title, string message, EventHandler<WindowClosedEventArgs> buttonCallback)
	{
		System.Windows.Controls.ContentControl parentWindow = BaseView.GetParentWindow();
		DialogParameters parameters = new DialogParameters
		{
			OkButtonContent = ControlCenterStringResources.Label_Ok,
			CancelButtonContent = ControlCenterStringResources.Label_Cancel,
			Content = new System.Windows.Controls.TextBlock
			{
				TextWrapping = System.Windows.TextWrapping.Wrap,
				MaxWidth = 360.0,
				Text = message,
				Foreground = PresentationCore.Resources.Win911ThemeManager.MarkerColor,
				VerticalAlignment = System.Windows.VerticalAlignment.Top
			},
			Header = title,
			Closed = buttonCallback
		};
		// MainWindow can be null, for example before the main window exists; the dialog is then
		// shown without an owner.
		if (parentWindow != null)
		{
			parameters.Owner = (System.Windows.Window)parentWindow;
		}
		try
		{
			RadWindow.Confirm(parameters);
		}
		catch (Exception ex)
		{
			Logger.LogException((Exception)ex);
		}
	}

	/// <summary>
	/// Unlike the other dialogs, the text sits in a ScrollViewer with a fixed 350 width and an
	/// always-visible vertical scrollbar, so long messages scroll instead of growing the window. A
	/// null title falls back to the localized success label.
	/// </summary>
	public void ShowSuccess(string message, string title = null)
	{
		System.Windows.Controls.ContentControl parentWindow = BaseView.GetParentWindow();
		DialogParameters dialogParameters = new DialogParameters
		{
			OkButtonContent = ControlCenterStringResources.Label_Ok,
			Content = new System.Windows.Controls.ScrollViewer
			{
				VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Visible,
				BorderThickness = new Thickness(0.0),
				Content = new System.Windows.Controls.TextBlock
				{
					Text = message,
					TextWrapping = System.Windows.TextWrapping.Wrap,
					Width = 350.0,
					Foreground = PresentationCore.Resources.Win911ThemeManager.MarkerColor,
					VerticalAlignment = System.Windows.VerticalAlignment.Top
				}
			},
			Header = (title ?? ControlCenterStringResources.Label_Success),
			ContentStyle = PresentationCore.Resources.Win911ThemeManager.AlertSuccessStyle
		};
		if (parentWindow != null)
		{
			dialogParameters.Owner = (System.Windows.Window)parentWindow;
		}
		try
		{
			RadWindow.Alert(dialogParameters);
		}
		catch (Exception ex)
		{
			Logger.LogException((Exception)ex);
		}
	}

	/// <summary>
	/// Uses the same layout as ShowAlert, but applies the error content style and falls back to the
	/// localized error label when no title is given.
	/// </summary>
	public void ShowError(string error, string title = null)
	{
		System.Windows.Controls.ContentControl parentWindow = BaseView.GetParentWindow();
		DialogParameters dialogParameters = new DialogParameters
		{
			OkButtonContent = ControlCenterStringResources.Label_Ok,
			Content = new System.Windows.Controls.TextBlock
			{
				TextWrapping = System.Windows.TextWrapping.Wrap,
				MaxWidth = 360.0,
				Text = error,
				Foreground = PresentationCore.Resources.Win911ThemeManager.MarkerColor,
				VerticalAlignment = System.Windows.VerticalAlignment.Top
			},
			Header = (title ?? ControlCenterStringResources.Label_Error),
			ContentStyle = PresentationCore.Resources.Win911ThemeManager.AlertErrorStyle
		};
		if (parentWindow != null)
		{
			dialogParameters.Owner = (System.Windows.Window)parentWindow;
		}
		try
		{
			RadWindow.Alert(dialogParameters);
		}
		catch (Exception ex)
		{
			Logger.LogException((Exception)ex);
		}
	}

	/// <summary>
	/// Looks for the help PDF under the 32-bit Program Files folder and hands it to explorer, which
	/// opens it with the associated viewer. If the file is missing or any step throws, a
	/// help-file-not-found alert is shown instead.
	/// </summary>
	public static void DisplayHelpWindow()
	{
		try
		{
			string path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86), "TorbeTix\\Control Center\\Control Center.pdf");
			Logger.Log(LogType.Information, "Target help file path - " + path);
			if (System.IO.File.Exists(path))
			{
				// The wait cursor is cleared in the finally block, which also runs on the early
				// return after the process starts.
				System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
				using System.Diagnostics.Process process = new System.Diagnostics.Process();
				process.StartInfo.FileName = "explorer";
				// Quotes the path because its folder names contain spaces.
				process.StartInfo.Arguments = "\"" + path + "\"";
				process.Start();
				return;
			}
			Logger.Log(LogType.Information, "Target help file path - " + path);
			BaseView.ShowAlert(ControlCenterStringResources.Label_HelpDocument, ControlCenterStringResources.Error_HelpFileNotFound);
		}
		catch (Exception ex)
		{
			Logger.LogException((Exception)ex, "Error occured while opening help document.");
			BaseView.ShowAlert(ControlCenterStringResources.Label_HelpDocument, ControlCenterStringResources.Error_HelpFileNotFound);
		}
		finally
		{
			System.Windows.Input.Mouse.OverrideCursor = null;
		}
	}

	/// <summary>
	/// Static so that DisplayHelpWindow and other static callers can show an alert without a view
	/// instance.
	/// </summary>
	public static void ShowAlert(string title, string message)
	{
		System.Windows.Controls.ContentControl parentWindow = BaseView.GetParentWindow();
		DialogParameters dialogParameters = new DialogParameters
		{
			OkButtonContent = ControlCenterStringResources.Label_Ok,
			Content = new System.Windows.Controls.TextBlock
			{
				TextWrapping = System.Windows.TextWrapping.Wrap,
				MaxWidth = 360.0,
				Text = message,
				Foreground = PresentationCore.Resources.Win911ThemeManager.MarkerColor,
				VerticalAlignment = System.Windows.VerticalAlignment.Top
			},
			Header = title
		};
		if (parentWindow != null)
		{
			dialogParameters.Owner = (System.Windows.Window)parentWindow;
		}
		try
		{
			RadWindow.Alert(dialogParameters);
		}
		catch (Exception ex)
		{
			Logger.LogException((Exception)ex);
		}
	}

	/// <summary>
	/// Returns the application's main window typed as ContentControl; callers cast it back to
	/// Window to set the dialog owner.
	/// </summary>
	protected static System.Windows.Controls.ContentControl GetParentWindow()
	{
		return System.Windows.Application.Current.MainWindow;
	}
}
