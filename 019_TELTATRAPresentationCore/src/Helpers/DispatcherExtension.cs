/*
 * Runs actions on the UI thread through a dispatcher that must be stored in the static Dispatcher
 * property first; with none stored, OnUI logs an error with the current stack trace and skips the
 * action.
 */
using System.Diagnostics;
using System.Windows.Threading;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.PresentationCore.Helpers;

public class DispatcherExtension
{
    private static readonly object DispatcherLock = new object();
    private static Dispatcher _dispatcher;

    public static Dispatcher Dispatcher
    {
        get
        {
            lock (DispatcherLock)
            {
                return _dispatcher;
            }
        }
        set
        {
            lock (DispatcherLock)
            {
                _dispatcher = value;
            }
        }
    }

    /// <summary>
    /// Runs the action inline when already on the dispatcher's thread; otherwise executeAsync picks
    /// an awaited InvokeAsync or a blocking Invoke, so the returned task is already complete in the
    /// inline and blocking cases.
    /// </summary>
    public static async Task OnUI(Action action, bool executeAsync = false)
    {
        var dispatcher = Dispatcher;
        if (dispatcher == null)
        {
            Logger.Log(LogType.Error, Module.PresentationCore, Error.CurrentProcessDoesNotHaveUiThread,
                    $"No UI thread associated to this process execution, specified action will not be executed on UI thread:\n\n{new StackTrace()}");
            return;
        }

        if (dispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            if (executeAsync)
            {
                await dispatcher.InvokeAsync(action);
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
