/*
 * Operations for pushing a report to a connection and for pulling whole reports or selected report
 * items by name or by number. It also receives the resulting data back and handles alarm requests
 * filtered by state, severity and optionally labels. ServiceKnownType registers Guid for
 * serialization.
 */
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Reporting;
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;

namespace TELTATRA.BusinessCore.Interfaces
{
    //	 this is the service that the Reporting module exposes to other modules
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    [ServiceKnownType(typeof(Guid))]
    public interface IReportingRuntime
    {
        /// <summary>
        /// A push is identified by reportEventId, and InformReportPushResult reports its outcome as
        /// a GenericResult under that id.
        /// </summary>
        [OperationContract]
        void PushReport(string reportEventId, Guid reportId, Guid connectionId, string connectionType);
        [OperationContract]
        void InformReportPushResult(string reportEventId, GenericResult result);
        /// <summary>
        /// Pull requests come in name and number forms, and each carries a requestId plus the
        /// connection type.
        /// </summary>
        [OperationContract]
        void PullReportByName(string reportName, string requestId, string connectionType);
        [OperationContract]
        void PullReportByNumber(int reportNumber, string requestId, string connectionType);
        /// <summary>
        /// The Items variants add a collection of integer report item numbers.
        /// </summary>
        [OperationContract]
        void PullReportItemsByName(string reportName, string requestId, string connectionType, Collection<int> reportItems);
        [OperationContract]
        void PullReportItemsByNumber(int reportNumber, string requestId, string connectionType, Collection<int> reportItems);
        /// <summary>
        /// Data items and alarm items are delivered separately, each matched by requestId.
        /// </summary>
        [OperationContract]
        void DeliverReportDataItems(string requestId, Collection<DataItem> items);
        [OperationContract]
        void DeliverReportAlarmItems(string requestId, Collection<AlarmItem> items);
        /// <summary>
        /// Alarm requests filter by a state string and an integer severity; the label forms add
        /// label names or label ids.
        /// </summary>
        [OperationContract]
        void RequestAlarms(string requestId, string connectionType, string state, int severity);
        [OperationContract]
        void RequestAlarmsWithLabel(string requestId, string connectionType, string state, int severity, Collection<string> labelNames);
        [OperationContract]
        void RequestAlarmsWithLabelIds(string requestId, string connectionType, string state, int severity, Collection<Guid> labelIds);
        /// <summary>
        /// The isFinalResult flag lets results arrive over several calls and marks the last one; an
        /// empty outcome uses DeliverEmptyAlarmRequest with a description instead.
        /// </summary>
        [OperationContract]
        void DeliverAlarmRequest(string requestId, string connectionType, Collection<AlarmEvent> events, bool isFinalResult);
        [OperationContract]
        void DeliverEmptyAlarmRequest(string requestId, string connectionType, string description);
    }
}
