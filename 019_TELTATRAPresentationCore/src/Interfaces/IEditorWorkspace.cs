/*
 * A navigation control with a mode, which can be reset and told which item to select, with a
 * callback.
 */
using System;
using TELTATRA.PresentationCore.Enumerations;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IEditorWorkspace : INavigationControl
    {
        DisplayMode Mode { get; set; }
        void Reset();
        void SetCurrentSelection(Guid id, EventHandler<EventArgs> callback);
    }
}
