/*
 * A control that edits a set of roles: it reads them and adds or removes one at a time.
 */
using System;
using System.Collections.Generic;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.PresentationCore.Controls.Roles
{
    public interface IRoleEditControl
    {
        IEnumerable<IRole> Roles { get; }
        void AddRole(IRole role);
        void RemoveRole(IRole role);
    }
}
