/*
 * Declares the source runtime contract on top of IAlarmAction, so an implementer must also provide
 * that interface's members. Its own four operations unsubscribe one alarm by UniqueAlarmId,
 * request report items, and request alarms either plainly or filtered by class, all returning a
 * bare Task.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData.Requests.SourceRuntime;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface ISourceRuntime: IAlarmAction
    {
        [OperationContract]
        public Task Unsubscribe(UniqueAlarmId uniqueAlarmId);

        [OperationContract]
        public Task RequestReportItems(RequestReportItemsRequest reportItemRequest);

        [OperationContract]
        public Task RequestAlarms(RequestAlarmsRequest requestAlarmsRequest);
        
        [OperationContract]
        public Task RequestAlarmsWithClass(RequestAlarmsWithClassRequest requestAlarmsWithClassRequest);

    }
}
