using System.ServiceModel;
using System.Threading.Tasks;

using TELTATRA.BusinessCore.ServiceBases;

namespace TELTATRA.BusinessCore.Interfaces.Client
{

    /// <summary>
    /// WCF service contract for proxy/channel creation.
    /// </summary>
    [ServiceContract(Namespace = "http://ws.lhotka.net/WcfDataPortal")]
    public interface IWcfPortal : Csla.DataPortalClient.IWcfPortal
    {
        /// <summary>
        /// Asynchronously updates a paged `Collection`.
        /// </summary>
        /// <param name="pagedRequest">Paged data portal request.</param>
        /// <returns>Serialized data portal result.</returns>
        [OperationContract]
        Task<byte[]> UpdatePagedAsync(PagedRequest pagedRequest);

        /// <summary>
        /// Asynchronously fetches a page of a `Collection`.
        /// </summary>
        /// <param name="pagedRequest">Paged data portal request.</param>
        /// <returns>Paged request holding the fetched page.</returns>
        [OperationContract]
        Task<PagedRequest> FetchPagedAsync(PagedRequest pagedRequest);
    }
}
