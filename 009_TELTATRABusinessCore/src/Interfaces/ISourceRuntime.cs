/*
 * WCF contract of an alarm source. It inherits the acknowledge and shelving operations from
 * IAlarmAction and adds unsubscribing from one alarm and answering report item requests. It also
 * answers alarm requests filtered by state, severity and optionally class ids.
 */
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Reporting;
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface ISourceRuntime : IAlarmAction
    {
        [OperationContract]
        Task Unsubscribe(UniqueAlarmId uniqueAlarmId);
        [OperationContract]
        Task RequestReportItems(string requestId, Collection<ReportItemKey> items);
        [OperationContract]
        Task RequestAlarms(string requestId, string connectionType, string state, int severity);
        [OperationContract]
        Task RequestAlarmsWithClass(string requestId, string connectionType, string state, int severity, Collection<Guid> classes);
    }
}
