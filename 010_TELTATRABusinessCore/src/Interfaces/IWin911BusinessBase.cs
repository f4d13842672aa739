using Csla;
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using ArgumentException = System.ArgumentException;
using EventArgs = System.EventArgs;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IWin911BusinessBase : IWin911BusinessObject, IGetAllBrokenRules, INotifyPropertyChanged
    {
        bool IsValid { get; }

        /// <summary>
        /// Initialize the object to its factory state.
        /// </summary>
        void MakeNew(bool keepAllPropertyValues = false);

        /// <summary>
        /// Initialize the object to its factory state with a supplied new Id.
        /// </summary>
        void MakeNew(Guid newId, bool keepAllPropertyValues = false);
        bool IsRuleRunning { get; }

        /// <summary>
        /// Gets and sets the timeout for async rule execution.
        /// </summary>
        int AsyncRuleTimeout { get; set; }

        /// <summary>
        /// Begins the delete process, marking the object for deletion when it is saved.
        /// </summary>
        void MarkDeleted();


        // logic to get a new snapshot of a loaded object from DataPortal.
        Task<GenericResult<object>> FetchNewInstance();
    }
}
