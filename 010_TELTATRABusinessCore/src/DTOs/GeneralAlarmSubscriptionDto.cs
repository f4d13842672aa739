/*
 * Describes an alarm subscription for DataContract transport. Area, alarm point, condition,
 * priority and source are all plain strings, and labels travel only as Guid references.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
    [DataContract]
    public class GeneralAlarmSubscriptionDto: DtoBase, IAlarmSubscription
    {

        [DataMember(Order = 1)]
        public override Guid Id { get; set; }

        [DataMember(Order = 2)]
        public override DateTime CreatedDate { get; set; }

        [DataMember(Order = 3)]
        public override DateTime LastModifiedDate { get; set; }

        [DataMember(Order = 4)]
        public override int Version { get; set; }

        [DataMember(Order = 5)]
        public string Name { get; set; }

        [DataMember(Order = 6)]
        public string AreaDescription { get; set; }

        [DataMember(Order = 7)]
        public string AlarmPointDescription { get; set; }

        [DataMember(Order = 8)]
        public string ConditionDescription { get; set; }

        [DataMember(Order = 9)]
        public string Priority { get; set; }

        [DataMember(Order = 10)]
        public string SourceType { get; set; }

        /// <summary>
        /// The private setter stops callers from replacing the collection. DataContractSerializer
        /// can still assign it, because the property carries DataMember.
        /// </summary>
        [DataMember(Order = 11)]
        public Collection<Guid> Labels { get; private set; }

        public GeneralAlarmSubscriptionDto()
        {
            // A new object therefore has an empty Labels list, not null. Deserialization bypasses
            // this constructor.
            Labels = new Collection<Guid>();
        }
    }
}
