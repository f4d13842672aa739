/*
 * Carries one alarm container across a DataContract service boundary. It holds the alarm's name
 * and type, its source, its notification policy, and the full label objects attached to it. The
 * Order values fix the sequence of the serialized elements, so renumbering them changes the wire
 * format.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.DTOs
{
    [DataContract]
    public class AlarmContainerDto: DtoBase
    {
        public AlarmContainerDto()
        {
            // Labels starts empty so callers can add to it at once. DataContractSerializer does
            // not run this constructor, so after deserialization Labels is whatever the payload
            // supplied.
            Labels = new Collection<LabelDto>();
        }

        [DataMember(Order = 1)]
        public override Guid Id { get; set; }

        [DataMember(Order = 2)]
        public override DateTime CreatedDate { get; set; }

        [DataMember(Order = 3)]
        public override DateTime LastModifiedDate { get; set; }

        [DataMember(Order = 4)]
        public override int Version { get; set; }

        [DataMember(Order = 5)]
        public string AlarmName { get; set; }

        [DataMember(Order = 6)]
        public string AlarmContainerType { get; set; }

        [DataMember(Order = 7)]
        public string SourceName { get; set; }

        [DataMember(Order = 8)]
        public string SourceType { get; set; }

        [DataMember(Order = 9)]
        public string NotificationPolicy { get; set; }

        /// <summary>
        /// The policy is sent both as a display string and as a Guid; the two are not checked
        /// against each other here.
        /// </summary>
        [DataMember(Order = 10)]
        public Guid NotificationPolicyId { get; set; }

        [DataMember(Order = 11)]
        public Collection<LabelDto> Labels { get; set; }
    }
}
