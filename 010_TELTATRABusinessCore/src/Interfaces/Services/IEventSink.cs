/*
 * Declares the contract that takes in events. One operation dispatches an event, and the others
 * invalidate one event or all of them, or expire an alarm. All of them return a bare Task.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.MessageData.Requests;
using TELTATRA.BusinessCore.MessageData.Requests.EventSink;
using TELTATRA.BusinessCore.MessageData.Requests.NotifierRuntime;

namespace TELTATRA.BusinessCore.Interfaces.Services
{
    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IEventSink
    {
        [OperationContract]
        public Task DispatchEvent(DispatchEventRequest dispatchEventRequest);

        /// <summary>
        /// A single alarm is addressed by a UniqueAlarmId passed directly, not wrapped in
        /// RequestParameter.
        /// </summary>
        [OperationContract]
        public Task InvalidateEvent(UniqueAlarmId alarmId);

        [OperationContract]
        public Task InvalidateAllEvents(InvalidateAllEventsRequest invalidateAllEventsRequest);

        [OperationContract]
        public Task ExpireAlarm(UniqueAlarmId alarmId);
    }
}
