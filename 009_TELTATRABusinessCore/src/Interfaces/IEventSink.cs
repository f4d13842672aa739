/*
 * WCF contract that receives an alarm event under a strategy id. It can also invalidate or expire
 * one alarm by UniqueAlarmId, or invalidate all events of a source type, subsystem and minor
 * system.
 */
using TELTATRA.BusinessCore.MessageData;
using System;
using System.ServiceModel;

namespace TELTATRA.BusinessCore.Interfaces
{

    [ServiceContract(Namespace = "TELTATRA.BusinessCore.Interfaces")]
    public interface IEventSink
    {
        [OperationContract]
        void DispatchEvent(Guid strategyId, AlarmEvent alarmEventData);
        [OperationContract]
        void InvalidateEvent(UniqueAlarmId alarmId);
        [OperationContract]
        void InvalidateAllEvents(string sourceType, string subSystem, string minorSystem);
        [OperationContract]
        void ExpireAlarm(UniqueAlarmId alarmId);
    }
}
