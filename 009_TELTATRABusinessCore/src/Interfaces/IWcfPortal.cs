/*
 * Extends the server-side CSLA WCF portal contract with two paged operations taking a
 * PagedRequest, mirroring the client contract of the same name.
 */
using System.ServiceModel;
using System.Threading.Tasks;

using Csla.Server;

using TELTATRA.BusinessCore.ServiceBases;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// This namespace must match the client contract's, since WCF builds operation actions from it
    /// and mismatched messages would not be dispatched.
    /// </summary>
    [ServiceContract(Namespace = "http://ws.lhotka.net/WcfDataPortal")]
    public interface IWcfPortal : Csla.Server.Hosts.IWcfPortal
    {
        [OperationContract]
        Task<byte[]> UpdatePagedAsync(PagedRequest pagedRequest);

        /// <summary>
        /// Returns the PagedRequest itself, holding the fetched page, whereas UpdatePagedAsync
        /// returns serialized bytes.
        /// </summary>
        [OperationContract]
        Task<PagedRequest> FetchPagedAsync(PagedRequest pagedRequest);
    }
}
