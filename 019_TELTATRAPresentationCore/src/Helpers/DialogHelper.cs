/*
 * Builds and shows Telerik alerts, confirm prompts and modal windows, each owned by whatever
 * window GetCurrentActiveWindow picks at the moment it is built. Alerts and prompts wrap their
 * text in the size-capped, vertically scrolling text box from ContentContainer. PromptUser hands
 * the Confirm dialog's Closed event to the caller, while PromptUserAsync turns that event into an
 * awaitable bool through AsyncResponse. ShowWindow optionally wraps a view in button chrome,
 * builds the window through GetNewWindow and shows it modally.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.PresentationCore.Layouts.Elements;
using TELTATRA.PresentationCore.Enumerations;
using TELTATRA.PresentationCore.Resources;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.PresentationCore.Helpers;

public static class DialogHelper
{
    /// <summary>
    /// Owner lookup order: the active RadWindow, then the active WPF application window, then the
    /// last loaded RadWindow, then the last loaded application window, then the main window if it
    /// is loaded; returns null when none of these applies.
    /// </summary>
    public static ContentControl? GetCurrentActiveWindow()
    {
        var windows = RadWindowManager.Current.GetWindows();

        if (windows != null && windows.Any())
        {
            var currentWindow = windows.FirstOrDefault(a => a.IsActiveWindow);
            if (currentWindow != null)
            {
                return currentWindow;
            }
        }

        // Application.Current and its Windows may be null outside a running WPF application, so
        // both are checked before use.
        var applicationWindows = Application.Current?.Windows?.Cast<Window>().ToList();

        if (applicationWindows != null && applicationWindows.Any())
        {
            var currentWindow = applicationWindows.FirstOrDefault(a => a.IsActive);
            if (currentWindow != null)
            {
                return currentWindow;
            }
        }

        // Fallback when no window reports itself active, for example while the application is in
        // the background: the last loaded window in each list, RadWindows first.
        ContentControl? currentActiveWindow = (ContentControl?)windows?.LastOrDefault(w => w.IsLoaded) ??
                                              applicationWindows?.LastOrDefault(w => w.IsLoaded);

        if (currentActiveWindow == null)
        {
            // The property pattern fails both when Application.Current is null and when MainWindow
            // is null or not loaded.
            if (Application.Current is not { MainWindow.IsLoaded: true })
            {
                return null;
            }

            currentActiveWindow = Application.Current.MainWindow;
        }

        return currentActiveWindow;
    }

    /// <summary>
    /// With the default Alert style, GetStyle returns null and the Telerik default content style
    /// stays; callback becomes the Closed handler and may be null.
    /// </summary>
    public static void DisplayDialog(string header, string bodyText, DialogStyle dialogStyle = DialogStyle.Alert,
        EventHandler<WindowClosedEventArgs>? callback = null)
    {
        var parameters = new DialogParameters
        {
            Owner = GetCurrentActiveWindow(),
            OkButtonContent = StringResources.Command_OK,
            Content = ContentContainer(bodyText),
            Header = header,
            Closed = callback
        };
        var style = GetStyle(dialogStyle);
        if (style != null)
        {
            parameters.ContentStyle = style;
        }

        RadWindow.Alert(parameters);
    }

    private static RadWatermarkTextBox ContentContainer(string bodyText)
    {
        var messageBox = new RadWatermarkTextBox
        {
            Text = bodyText,
            MaxWidth = 400,
            MaxHeight = 500,
            Padding = new Thickness(0, 0, 16, 0),
            Margin = new Thickness(0),
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Style = Win911ThemeManager.Win911RadWatermarkTextBoxStaticStyle
        };

        return messageBox;
    }

    /// <summary>
    /// Only Success and Error map to a theme style; any other value gives null, so the caller
    /// leaves ContentStyle unset.
    /// </summary>
    private static Style? GetStyle(DialogStyle dialogStyle)
    {
        switch (dialogStyle)
        {
            case DialogStyle.Success:
                return Win911ThemeManager.AlertSuccessStyle;
            case DialogStyle.Error:
                return Win911ThemeManager.AlertErrorStyle;
        }

        return null;
    }

    /// <summary>
    /// The callback is added to freshly built parameters and runs once when the user closes the
    /// confirm dialog.
    /// </summary>
    public static void PromptUser(string message, EventHandler<WindowClosedEventArgs> callback)
    {
        var parameters = GetPromptDialogParameters(message);

        parameters.Closed += callback;
        RadWindow.Confirm(parameters);
    }

    /// <summary>
    /// TimeSpan.MaxValue makes WaitResponse skip its timeout timer, so this waits until the dialog
    /// closes; a null DialogResult, such as closing without Yes or No, yields false.
    /// </summary>
    public static async Task<bool> PromptUserAsync(string message)
    {
        var parameters = GetPromptDialogParameters(message);

        // The attach and detach delegates only set or clear parameters.Closed, so the handler
        // belongs to this dialog alone; the using statement clears it again on exit.
        using var dialogResponse = new AsyncResponse<bool?, WindowClosedEventArgs>(
            b => new GenericResult<bool?>(b.DialogResult),
            handler => parameters.Closed = handler,
            handler => parameters.Closed = null);
        // Confirm is called only after AsyncResponse has attached its handler, so the close event
        // cannot be missed.
        RadWindow.Confirm(parameters);
        var response = await dialogResponse.WaitResponse(TimeSpan.MaxValue);

        return response ?? false;
    }

    private static DialogParameters GetPromptDialogParameters(string message)
    {
        return new DialogParameters
        {
            Owner = GetCurrentActiveWindow(),
            Header = StringResources.Header_Confirm,
            OkButtonContent = StringResources.Command_Yes,
            CancelButtonContent = StringResources.Command_No,
            Content = ContentContainer(message),
            WindowStyle = Win911ThemeManager.Win911PromptDialogStyle
        };
    }

    /// <summary>
    /// Displays the contents of the view param in a window so it can be edited or viewed
    /// </summary>
    /// <param name="title">The dialog title</param>
    /// <param name="view">The usercontrol to display for editing or viewing</param>
    /// <param name="acceptAndCancel">Wraps the view with OK and Cancel buttons (Cancel hidden with hideCancel)</param>
    /// <param name="promptClose">Wraps the view with a Close button</param>
    public static bool ShowWindow(string title, UserControl view, bool useMinWindowSize = false,
        bool canClose = true, bool hideMaximizeButton = true, bool isTopmost = true, bool resizable = true,
        bool acceptAndCancel = false, bool hideCancel = false, bool promptClose = false)
    {
        if (view == null)
        {
            return false;
        }
        // acceptAndCancel takes precedence when promptClose is also true; with neither set, the
        // view is shown unwrapped.
        UserControl content = acceptAndCancel ? new ChildDialog(view) : promptClose ? new CloseChildDialog(view) : view;
        // hideCancel has an effect only together with acceptAndCancel, since only ChildDialog has
        // the Cancel button.
        if (hideCancel && content is ChildDialog childDialog)
        {
            childDialog.CancelButton.Visibility = Visibility.Collapsed;
        }
        var window = GetNewWindow(title, content, useMinWindowSize, canClose, hideMaximizeButton, isTopmost);
        if (!resizable)
        {
            window.ResizeMode = ResizeMode.NoResize;
        }
        // ShowDialog blocks until the window closes; a null dialog result counts as false.
        var res = window.ShowDialog();
        return res.HasValue && res.Value;
    }

    /// <summary>
    /// isTopmost defaults to false here, while ShowWindow passes true unless told otherwise.
    /// </summary>
    public static RadWindow GetNewWindow(string title, UserControl view, bool useMinWindowSize, bool canClose,
        bool hideMaximizeButton, bool isTopmost = false)
    {
        var window = new RadWindow
        {
            Owner = GetCurrentActiveWindow(),
            CanClose = canClose,
            WindowStartupLocation = WindowStartupLocation.CenterScreen,
            IsRestricted = true,
            CanMove = true,
            WindowState = WindowState.Normal,
            ResizeMode = ResizeMode.CanResize,
            Header = title,
            Content = view,
            HideMinimizeButton = true,
            HideMaximizeButton = hideMaximizeButton,
            IsTopmost = isTopmost
        };
        // For example, with useMinWindowSize the window opens at 1280x720 and cannot shrink below
        // 960x540; without it, no size is set here.
        if (useMinWindowSize)
        {
            window.MinHeight = 540;
            window.MinWidth = 960;
            window.Height = 720;
            window.Width = 1280;
        }

        window.Style = Win911ThemeManager.RadWindowStyle;
        window.Background = Win911ThemeManager.BackgroundColor;

        return window;
    }
}
