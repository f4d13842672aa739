/*
 * Editable connection for CSLA-based business objects, which also brings in rule checking and
 * access to broken rules. Most fields are settable, but Type is read-only and Roles can only be
 * changed through the returned collection.
 */
using System;
using System.Collections.ObjectModel;
using Csla.Core;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IConnectionEdit : IWin911BusinessBase, ICheckRules, IGetAllBrokenRules
    {
        Guid ContactId { get; set; }
        Boolean Acknowledgeable { get; set; }
        String Description { get; set; }
        String Name { get; set; }
        String ConnectionString { get; set; }
        Guid Schedule { get; set; }
        Collection<Guid> Roles { get; }
        String Type { get; }
    }
}
