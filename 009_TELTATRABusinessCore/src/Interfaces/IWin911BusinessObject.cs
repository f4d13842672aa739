using System;
using System.ServiceModel;
using System.Threading.Tasks;

using Csla;
using Csla.Core;
using Csla.Serialization;
using Csla.Serialization.Mobile;

using TELTATRA.BusinessCore.ServiceBases;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Business object base of all TELTATRA business objects.
    /// </summary>
    public interface IWin911BusinessObject : IBusinessObject, IComparable, IMobileObject, INotifyBusy, INotifyUnhandledAsyncException
    {
        #region General Interface

        /// <summary>
        /// Gets the identification number for this instance 
        /// of the given type.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets the creation date for this instance.
        /// </summary>
        DateTime CreatedDate { get; }

        /// <summary>
        /// Gets the last modification date for this instance.
        /// </summary>
        DateTime LastModifiedDate { get; }

        /// <summary>
        /// Gets the data version of this instance or collection.
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Gets the full class name of the DalFactory to use.
        /// </summary>
        string DalFactoryType { get; }

        /// <summary>
        /// Gets if this instance has a valid, non-empty Id.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// VR #1324 Set to true to allow the IsEmpty and/or the
        /// RequiredBusinessRule to exclude the Empty Guid if
        /// that Guid is a valid value (say for a null reference).
        /// </summary>
        bool AllowEmptyId { get; }

        /// <summary>
        /// Gets if the instance is read only or not.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets if the instance is passed all business validation rules.
        /// </summary>
        bool IsValid { get; }
        #region Synchronous Methods

        /// <summary>
        /// Gets if the instance's values can be edited 
        /// by the application.
        /// </summary>
        bool IsEditable { get; }

        #endregion

        #endregion

        #region Asynchronous Methods

        /// <summary>
        /// Refetches the data for this instance from the database.
        /// Return only when complete.
        /// </summary>
        /// <returns>Result of the refresh.</returns>
        Task<GenericResult> RefreshAsync();

        #endregion
    }
}
