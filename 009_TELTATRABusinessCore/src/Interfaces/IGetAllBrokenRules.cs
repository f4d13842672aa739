using System;
using System.Threading.Tasks;
using Csla.Rules;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// For ViewModel derived classes that need extra CSLA.NET business rule functionality.
    /// </summary>
    public interface IGetAllBrokenRules
    {
        event EventHandler BrokenRulesChanged;
        bool IsValid { get; }

        void ExecuteBusinessRules();
        BrokenRulesCollection GetAllBrokenRules();
        BrokenRulesCollection RebuildAllBrokenRules();
        Task WaitUntilNotBusy();
    }
}
