/*
 * Serializable bypass configuration record, returned by the bypass fetch operations, that embeds
 * the whole alarm container rather than only its Guid.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.Dispatcher.Contracts.Bypass
{
    [DataContract]
    public class AlarmBypassConfigDto : DtoBase
    {
        /// <summary>
        /// Overriding the DtoBase members lets them carry DataMember attributes, which places them
        /// at orders 1 to 4.
        /// </summary>
        [DataMember(Order = 1)]
        public override Guid Id { get; set; }

        [DataMember(Order = 2)]
        public override DateTime CreatedDate { get; set; }

        [DataMember(Order = 3)]
        public override DateTime LastModifiedDate { get; set; }

        [DataMember(Order = 4)]
        public override int Version { get; set; }

        [DataMember(Order = 5)]
        public DateTime ExpirationDateTime { get; set; }

        [DataMember(Order = 6)]
        public AlarmContainerDto AlarmContainerDto { get; set; }
    }
}
