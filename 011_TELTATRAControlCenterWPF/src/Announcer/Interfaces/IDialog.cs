using System;
using Telerik.Windows.Controls;

namespace TELTATRA.ControlCenter.WPF.Announcer.Interfaces
{
    /// <summary>
    /// The messages a view model shows through its view.
    /// </summary>
    public interface IDialog
    {
        void Show(string title, string message);
        void ShowOkCancel(string title, string message, EventHandler<WindowClosedEventArgs> buttonCallback);
        void ShowSuccess(string message, string title = null);
        void ShowError(string error, string title = null);
    }
}
