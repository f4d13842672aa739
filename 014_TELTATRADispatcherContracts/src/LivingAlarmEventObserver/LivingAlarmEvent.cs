/*
 * Serializable state of one living alarm: its strategy, its expiry and standby flags, the
 * underlying AlarmEvent and notification policy details, along with a Clone that copies the
 * AlarmEvent too.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.Dispatcher.Contracts.LivingAlarmEventObserver
{
    [DataContract]
    public class LivingAlarmEvent : ICloneable
    {
        [DataMember(Order = 1)]
        public Guid StrategyId { get; set; }

        [DataMember(Order = 2)]
        public bool IsExpired { get; set; }

        [DataMember(Order = 3)]
        public bool IsInStandbyMode { get; set; }

        [DataMember(Order = 4)]
        public AlarmEvent AlarmEvent { get; set; }

        [DataMember(Order = 5)]
        public string NotificationPolicyName { get; set; }

        [DataMember(Order = 6)]
        public bool IsNotificationPolicyStopped { get; set; }


        /// <summary>
        /// It is not a DataMember, so it is never serialized; it reads through to AlarmEvent and
        /// yields false when AlarmEvent is null.
        /// </summary>
        public bool IsBypassed => AlarmEvent?.IsBypassed ?? false;

        public object Clone()
        {
            // Copies each member and clones AlarmEvent, so the copy and the original hold separate
            // AlarmEvent instances.
            return new LivingAlarmEvent()
            {
                StrategyId = this.StrategyId,
                IsExpired = this.IsExpired,
                IsInStandbyMode = this.IsInStandbyMode,
                AlarmEvent = (AlarmEvent)this.AlarmEvent.Clone(),
                NotificationPolicyName = this.NotificationPolicyName,
                IsNotificationPolicyStopped = this.IsNotificationPolicyStopped
            };
        }
    }
}
