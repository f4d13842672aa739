/*
 * Declares the query contract for general reports: one by Guid, several by id collection, a page
 * via PageRequest, and all. Unlike the other fetch contracts, the multi-item forms return
 * IEnumerable<GeneralReportDto> instead of Collection<T>.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData.Requests;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IReportingService
    {
        [OperationContract]
        public Task<IEnumerable<GeneralReportDto>> FetchAllGeneralReports();

        [OperationContract]
        Task<IEnumerable<GeneralReportDto>> FetchGeneralReports(RequestParameter<Collection<Guid>> reportIds);

        [OperationContract]
        Task<IEnumerable<GeneralReportDto>> FetchGeneralReportsPage(PageRequest pageRequest);        

        [OperationContract]
        Task<GeneralReportDto> FetchGeneralReport(RequestParameter<Guid> reportId);
    }
}
