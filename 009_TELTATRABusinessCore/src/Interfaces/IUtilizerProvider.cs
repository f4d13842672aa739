using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ServiceModel;

using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Provides a minimal limited set of utilizer data for
    /// a MessageLabel to use. A utilizer can be any object 
    /// that can own or refer to this message label.
    /// </summary>
    public interface IUtilizerProvider
    {
        /// <summary>
        /// Retrieves a list of general alarm subscription Ids
        /// that use this message label.
        /// </summary>
        /// <param name="idsGuids">Ids to look up.</param>
        /// <returns>Result holding the Ids of the utilizers.</returns>
        Task<GenericResult<List<Guid>>> GetUtilizerCollectionAsync(List<Guid> idsGuids);
    }
}
