/*
 * An empty interface; a type marks itself only by implementing it.
 */
using System;

namespace TELTATRA.PresentationCore.Interfaces
{
    public interface IEditViewModeControl
    {
    }
}
