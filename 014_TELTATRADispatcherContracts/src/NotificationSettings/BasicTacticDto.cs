/*
 * Serializable tactic definition implementing IBasicTacticDto, with a name, a description, a
 * repeat count with initial and repeat delays, and its list of callouts.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.Dispatcher.Contracts.NotificationSettings
{
    [DataContract]
    public class BasicTacticDto : DtoBase, IBasicTacticDto
    {
        /// <summary>
        /// The DtoBase members are overridden so they can carry DataMember orders 1 to 4, as in the
        /// other DTOs.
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
        public string Name { get; set; }

        [DataMember(Order = 6)]
        public string Description { get; set; }

        [DataMember(Order = 7)]
        public int Repeats { get; set; }

        [DataMember(Order = 8)]
        public TimeSpan InitialDelay { get; set; }

        [DataMember(Order = 9)]
        public TimeSpan RepeatDelay { get; set; }

        /// <summary>
        /// Initialized so that a newly constructed instance starts with an empty list rather than
        /// null.
        /// </summary>
        [DataMember(Order = 10)]
        public List<CalloutDto> CalloutList { get; set; } = new List<CalloutDto>();
    }
}
