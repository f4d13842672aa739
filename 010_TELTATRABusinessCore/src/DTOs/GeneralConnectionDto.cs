/*
 * Describes a notification connection for DataContract transport. It carries a name, type,
 * connection string and acknowledgeable flag. The schedule and contact are single Guid references,
 * while roles and labels are lists of Guids.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
    [DataContract]
    public class GeneralConnectionDto: DtoBase, IConnection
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
        public string Description { get; set; }

        [DataMember(Order = 7)]
        public string Type { get; set; }

        [DataMember(Order = 8)]
        public bool Acknowledgeable { get; set; }

        [DataMember(Order = 9)]
        public string ConnectionString { get; set; }

        /// <summary>
        /// Only the schedule's Guid is sent, not the schedule itself.
        /// </summary>
        [DataMember(Order = 10)]
        public Guid Schedule { get; set; }

        [DataMember(Order = 11)]
        public Collection<Guid> Roles { get; private set; }

        /// <summary>
        /// Like Roles, this uses a private setter so callers fill the existing list rather than
        /// swapping it.
        /// </summary>
        [DataMember(Order = 12)]
        public Collection<Guid> Labels { get; private set; }

        [DataMember(Order = 13)]
        public Guid ContactId { get; set; }

        public GeneralConnectionDto()
        {
            // Both lists start empty so Add works straight after construction. Deserialization
            // does not run this constructor.
            Roles = new Collection<Guid>();
            Labels = new Collection<Guid>();
        }
    }
}
