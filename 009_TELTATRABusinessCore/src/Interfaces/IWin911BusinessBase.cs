using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading.Tasks;

using Csla;
using Csla.Core;
using Csla.Serialization;

using TELTATRA.BusinessCore.ServiceBases;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.ModuleInformationService;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Business object base of all TELTATRA business objects.
    /// </summary>
    public interface IWin911BusinessBase : IWin911BusinessObject, ITrackStatus, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes this object based upon a new template
        /// that is prepared by the supporting DataAccess class.
        /// </summary>
        /// <param name="keepAllPropertyValues">Set to tru if you wish the
        /// new instance to retain all current values (mainly Ids).</param>
        void MakeNew(bool keepAllPropertyValues = false);

        /// <summary>
        /// Initializes this object based upon a new template
        /// that is prepared by the supporting DataAccess class.
        /// </summary>
        /// <param name="newId">New Id to replace the
        /// one on the template.</param>
        /// <param name="keepAllPropertyValues">Set to tru if you wish the
        /// new instance to retain all current values (mainly Ids).</param>
        void MakeNew(Guid newId, bool keepAllPropertyValues = false);

        /// <summary>
        /// Stops or restarts the business rule processing.
        /// </summary>
        /// <param name="supp">True: suppress the rules. False: restart the rules.</param>
        void SuppressBusinessRules(bool supp);

        /// <summary>
        /// Checks the entire object value to ensure that
        /// there are no rule violations.
        /// </summary>
        void CheckAllRules();

        /// <summary>
        /// CSLA 4.3 changed the status to be public since very often it
        /// needs to be known that rules are being checked.
        /// </summary>
        bool IsRuleRunning { get; }

        /// <summary>
        /// CSLA 4.3 added a timer to prevent long-running rules
        /// from completing their job and/or blocking.
        /// </summary>
        int AsyncRuleTimeout { get; set; }
        #region Serialization Notification

        /// <summary>
        /// Marks the object as deleted. This does not mean that
        /// the object has been deleted from the system.
        /// </summary>
        void MarkDeleted();

        #endregion

        #region Asynchronous Methods

        /// <summary>
        /// Requests that a default 'New Instance' be created
        /// by the persistence layer to allow the presentation
        /// code to create new instances without constructing them manually.
        /// </summary>
        /// <returns> A <see cref="Task{GenericResult}"/> representing the result of the asynchronous operation.</returns>
        Task<GenericResult<object>> FetchNewInstance();

        #endregion
    }
}
