/*
 * WCF contract for reading general connections as DTOs: by single id, by id collection, by page
 * number and row count, or all at once. Every fetch is awaited.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface INotifierService
    {
        [OperationContract]
        Task<GeneralConnectionDto> FetchGeneralConnection(Guid id);
        [OperationContract]
        Task<Collection<GeneralConnectionDto>> FetchGeneralConnections(Collection<Guid> ids);
        [OperationContract]
        Task<Collection<GeneralConnectionDto>> FetchGeneralConnectionsPage(int pageNumber, int pageRows);
        [OperationContract]
        Task<Collection<GeneralConnectionDto>> FetchAllGeneralConnections();
    }
}
