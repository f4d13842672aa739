/*
 * Describes a schedule for DataContract transport, with only a name and a description added to the
 * common DTO fields.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
    [DataContract]
    public class ScheduleDto : DtoBase, ISchedule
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
    }
}
