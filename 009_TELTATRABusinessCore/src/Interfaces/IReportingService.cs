/*
 * WCF contract for reading general reports as DTOs, returned as IEnumerable rather than
 * Collection: all of them, by ids, by page number and row count, or one by id.
 */
using TELTATRA.BusinessCore.DTOs;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IReportingService
    {
        [OperationContract]
        Task<IEnumerable<GeneralReportDto>> FetchAllGeneralReports();
        [OperationContract]
        Task<IEnumerable<GeneralReportDto>> FetchGeneralReports(IEnumerable<Guid> ids);
        [OperationContract]
        Task<IEnumerable<GeneralReportDto>> FetchGeneralReportsPage(int pageNumber, int pageRows);
        [OperationContract]
        Task<GeneralReportDto> FetchGeneralReport(Guid id);
    }
}
