/*
 * The mode of an edit form, plus a flag for forms that always edit.
 */
using System;
using TELTATRA.PresentationCore.Enumerations;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IEditorForm
    {
        DisplayMode Mode { get; set; }
        bool IsAlwaysEditMode { get; }
    }
}
