using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Fetches business objects by id (GenericObjectFactory and GenericCollectionFactory implement it).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface IObjectFactory<TInterface>
    {
        Task<GenericResult<TInterface>> FetchAsync(Guid id);
    }

    /// <summary>
    /// Fetches collections of business objects (GenericCollectionFactory implements it).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface IObjectCollectionFactory<TInterface>
    {
        Task<GenericResult<IEnumerable<TInterface>>> FetchAllAsync();
        Task<GenericResult<IEnumerable<TInterface>>> SearchAsync(List<Guid> ids);
        Task<GenericResult<IEnumerable<TInterface>>> SearchAsync(DateTime lastupDateTime);
    }
}
