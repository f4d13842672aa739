/*
 * Pairs an alarm event with the strategy to run for it, under its own id.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    [KnownType(typeof(AlarmEvent))]
    [KnownType(typeof(StrategyInfo))]
    public class NotificationEvent : ICloneable
	{
	    public NotificationEvent()
	    {
	    }

        /// <summary>
        /// Only this constructor assigns a fresh id; the parameterless one leaves Guid.Empty.
        /// </summary>
        public NotificationEvent(AlarmEvent alarmEvent, StrategyInfo strategyInfo)
        {
            Id = Guid.NewGuid();
            AlarmEvent = alarmEvent;
            StrategyInfo = strategyInfo;
        }

	    /// <summary>
	    /// The clone keeps the same Id but gets independent copies of the alarm event and strategy,
	    /// so changes to one do not reach the other.
	    /// </summary>
	    public object Clone()
	    {
	        var clone = MemberwiseClone() as NotificationEvent;
	        clone.AlarmEvent = AlarmEvent.Clone() as AlarmEvent;
	        clone.StrategyInfo = StrategyInfo.Clone() as StrategyInfo;
	        return clone;
	    }

        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        [DataMember(Order = 2)]
        public AlarmEvent AlarmEvent { get; set; }
		
        [DataMember(Order = 3)]
        public StrategyInfo StrategyInfo { get; set; }
    }
}
