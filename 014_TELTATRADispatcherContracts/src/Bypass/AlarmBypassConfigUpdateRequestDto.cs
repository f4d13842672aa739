/*
 * Serializable update request that carries a bypass configuration Id together with an expiration
 * time and an alarm container Guid.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.Dispatcher.Contracts.Bypass
{
    [DataContract]
    public class AlarmBypassConfigUpdateRequestDto 
    {
        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        [DataMember(Order = 2)]
        public DateTime ExpirationDateTime { get; set; }

        [DataMember(Order = 3)]
        public Guid AlarmContainerId { get; set; }
    }
}
