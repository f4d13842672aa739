/*
 * Serializable callout step within a tactic, pointing to its parent by ParentId and to a
 * connection by type name and Guid, with a retry count, delays and an Order position.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.Dispatcher.Contracts.NotificationSettings
{
    [DataContract]
    public class CalloutDto : DtoBase, ICalloutDto
    {
        /// <summary>
        /// Base members are overridden to take DataMember orders 1 to 4.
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
        public Guid ParentId { get; set; }

        [DataMember(Order = 6)]
        public string ConnectionType { get; set; }

        [DataMember(Order = 7)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 8)]
        public int Retries { get; set; }

        [DataMember(Order = 9)]
        public TimeSpan DelayBetween { get; set; }

        [DataMember(Order = 10)]
        public TimeSpan DelayAfter { get; set; }

        /// <summary>
        /// Order is a data property of the callout and is separate from the DataMember Order
        /// argument, which sets the wire position.
        /// </summary>
        [DataMember(Order = 11)]
        public int Order { get; set; }
    }
}
