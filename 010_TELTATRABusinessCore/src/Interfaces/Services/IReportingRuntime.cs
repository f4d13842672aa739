/*
 * Declares the reporting runtime contract. Reports are pushed, with the push result passed in
 * through a separate call, or pulled by name or by number, either whole or as items. Separate
 * operations accept delivered report data items and alarm items. Alarms are requested plainly, by
 * label, or by label ids, and alarm requests, including empty ones, are delivered through their
 * own calls. Every operation returns a bare Task.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData.Requests.ReportingRuntime;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    [ServiceKnownType(typeof(System.Guid))]
    public interface IReportingRuntime
    {
        [OperationContract]
        public Task PushReport(PushReportRequest pushReportRequest);

        [OperationContract]
        public Task InformReportPushResult(InformReportPushResultRequest informReportPushResultRequest);

        [OperationContract]
        public Task PullReportByName(PullReportByNameRequest pullReportByNameRequest);

        [OperationContract]
        public Task PullReportByNumber(PullReportByNumberRequest pullReportByNumberRequest);

        [OperationContract]
        public Task PullReportItemsByName(PullReportItemsByNameRequest pullReportItemsByNameRequest);

        [OperationContract]
        public Task PullReportItemsByNumber(PullReportItemsByNumberRequest pullReportItemsByNumberRequest);

        [OperationContract]
        public Task DeliverReportDataItems(DeliverReportDataItemsRequest deliverReportDataItemsRequest);

        [OperationContract]
        public Task DeliverReportAlarmItems(DeliverReportAlarmItemsRequest deliverReportAlarmItemsRequest);

        [OperationContract]
        public Task RequestAlarms(RequestAlarmsRequest requestAlarmsRequest);

        [OperationContract]
        public Task RequestAlarmsWithLabel(RequestAlarmsWithLabelRequest requestAlarmsWithLabelRequest);

        [OperationContract]
        public Task RequestAlarmsWithLabelIds(RequestAlarmsWithLabelIdsRequest requestAlarmsWithLabelIdsRequest);

        [OperationContract]
        public Task DeliverAlarmRequest(DeliverAlarmRequestRequest deliverAlarmRequestRequest);

        [OperationContract]
        public Task DeliverEmptyAlarmRequest(DeliverEmptyAlarmRequestRequest deliverEmptyAlarmRequestRequest);
    }
}
