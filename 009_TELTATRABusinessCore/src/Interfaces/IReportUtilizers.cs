/*
 * WCF contract for report utilizers. FetchUtilizers lists them for one item id and module type,
 * HasUtilizers takes several item ids and returns ids, and both wrap results in GenericResult.
 */
using TELTATRA.BusinessCore.MessageData;
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IReportUtilizers
    {
        [OperationContract]
        Task<GenericResult<Collection<ReportUtilizerDto>>> FetchUtilizers(Guid itemId, string moduleType);
        [OperationContract]
        Task<GenericResult<Collection<Guid>>> HasUtilizers(Collection<Guid> itemIds, string moduleType);
    }
}
