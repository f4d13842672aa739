using System;
using System.ServiceModel;

using Csla;
using Csla.Core;
using Csla.Serialization;

using TELTATRA.BusinessCore.ServiceBases;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Business object base of all TELTATRA business objects
    /// that belong to a single parent.
    /// </summary>
    public interface IWin911SingleParentBusinessObject : IWin911BusinessBase
    {
        #region General Interface

        /// <summary>
        /// Gets the identification number for this instance 
        /// of the given type. This id is unique to the set of
        /// child list members.
        /// </summary>
        Guid ParentId { get; }

        #endregion
    }
}
