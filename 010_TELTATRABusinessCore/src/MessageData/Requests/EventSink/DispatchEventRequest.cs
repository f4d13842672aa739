/*
 * Pairs one AlarmEvent with the Guid of the strategy under which it is to be dispatched.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.EventSink
{
    [DataContract]
    public class DispatchEventRequest
    {
        [DataMember(Order = 1)]
        public Guid StrategyId { get; set; }

        [DataMember(Order = 2)]
        public AlarmEvent AlarmEventData { get; set; }
    }
}
