/*
 * Role business object with a name, a description, and background and foreground colors as
 * strings.
 */
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IRole : IWin911BusinessObject
    {
        String Name { get; }
        String Description { get; }
        String BackgroundColor { get; }
        String ForegroundColor { get;}
    }
}
