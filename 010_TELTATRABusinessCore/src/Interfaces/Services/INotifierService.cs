/*
 * Declares the notifier's query contract for general connections, following the four-way fetch
 * pattern: one by Guid, several by a Guid collection, one page via PageRequest, and all. Results
 * are a GeneralConnectionDto, or Collection<GeneralConnectionDto> for the multi-item forms.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData.Requests;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface INotifierService
    {
        [OperationContract]
        Task<GeneralConnectionDto> FetchGeneralConnection(RequestParameter<Guid> generalConnectionId);

        [OperationContract]
        Task<Collection<GeneralConnectionDto>> FetchGeneralConnections(RequestParameter<Collection<Guid>> generalConnectionIds);

        [OperationContract]
        Task<Collection<GeneralConnectionDto>> FetchGeneralConnectionsPage(PageRequest pageRequest);        

        [OperationContract]
        Task<Collection<GeneralConnectionDto>> FetchAllGeneralConnections();
    }
}
