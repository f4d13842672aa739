/*
 * Label business object with a name, a description, and foreground and background colors as
 * strings.
 */
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface ILabel : IWin911BusinessObject
    {
        String Name { get; }
        String Description { get; }
        String ForegroundColor { get; }
        String BackgroundColor { get; }
    }
}
