/*
 * DTO form of a role: name, description and two color strings on IDtoBase.
 */
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IRoleDto : IDtoBase
    {
        String Name { get; }
        String Description { get; }
        String ForegroundColor { get; }
        String BackgroundColor { get; }
    }
}
