/*
 * Single operation reporting, wrapped in Response<bool>, whether the dashboard is licensed.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.Dispatcher.Contracts.Dashboard
{
    [ServiceContract]
    public interface IDashboardLicenseService
    {
        [OperationContract]
        Task<Response<bool>> IsLicensedForDashboard();
    }
}
