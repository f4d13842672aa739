/*
 * Rule-tracking contract that merges several CSLA status, busy and rule interfaces with a
 * broken-rules event, a propagation flag, rule suppression, a full rule check, rebuilding of
 * broken rules and lists of the object tree.
 */
using Csla;
using Csla.Core;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.EventArguments;
using EventArgs = System.EventArgs;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IGetAllBrokenRules : ITrackStatus, INotifyBusy, INotifyUnhandledAsyncException, ICheckRules, IBusinessObject
    {
        event System.EventHandler<BrokenRulesChangedArgs> BrokenRulesChanged;
        bool AreBrokenRulesPropagated { get; set; }
        void SuppressBusinessRules(bool supp);
        void CheckAllRules();
        List<IWin911BusinessBase> GetInvalidObjectTree();
        List<IWin911BusinessBase> GetObjectTree();
        System.Threading.Tasks.Task WaitUntilNotBusy();
        Csla.Rules.BrokenRulesCollection RebuildAllBrokenRules();
    }
}
