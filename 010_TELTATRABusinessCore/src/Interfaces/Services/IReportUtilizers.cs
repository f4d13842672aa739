/*
 * Declares the report-utilizer contract. One operation fetches ReportUtilizerDto items for a
 * ReportFetchUtilizerRequest, and the other answers a HasReportUtilizersRequest with Guids. Unlike
 * the dispatcher's utilizer operations, both results come wrapped in GenericResult<T>.
 */
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests.ReportUtilizers;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IReportUtilizers
    {
        [OperationContract]
        public Task<GenericResult<Collection<ReportUtilizerDto>>> FetchUtilizers(ReportFetchUtilizerRequest reportUtilizerRequest);

        [OperationContract]
        public Task<GenericResult<Collection<System.Guid>>> HasUtilizers(HasReportUtilizersRequest hasUtilizersRequest);

    }
}
