/*
 * Serializable request carrying an alarm container Guid and an expiration time, with Order fixing
 * each member's position.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.Dispatcher.Contracts.Bypass
{ 
    [DataContract]
    public class AlarmBypassConfigAddRequestDto 
    {
        [DataMember(Order = 1)]
        public DateTime ExpirationDateTime { get; set; }

        [DataMember(Order = 2)]
        public Guid AlarmContainerId { get; set; }
    }
}
