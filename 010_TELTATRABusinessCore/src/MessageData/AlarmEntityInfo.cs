/*
 * Describes the source of an alarm as a data contract: identifiers, descriptive text, where it
 * sits in area, system and subsystem terms, and the container it belongs to. Every string member
 * is left out of the serialized form when null, so a reader sees null for anything the sender
 * never set.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class AlarmEntityInfo
    {
        [DataMember(Order = 1, EmitDefaultValue = false)]
        [CanBeNull]
        public string NativeId { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        [CanBeNull]
        public string Name { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        [CanBeNull]
        public string Description { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        [CanBeNull]
        public string Area { get; set; }

        [DataMember(Order = 5, EmitDefaultValue = false)]
        [CanBeNull]
        public string SourceName { get; set; }

        [DataMember(Order = 6, EmitDefaultValue = false)]
        [CanBeNull]
        public string System { get; set; }

        [DataMember(Order = 7, EmitDefaultValue = false)]
        [CanBeNull]
        public string SubSystem { get; set; }

        [DataMember(Order = 8, EmitDefaultValue = false)]
        [CanBeNull]
        public string SourceType { get; set; }

        /// <summary>
        /// Unlike the strings, the container id is always written, so Guid.Empty travels
        /// explicitly.
        /// </summary>
        [DataMember(Order = 9)]
        public Guid AlarmContainerId { get; set; }
    }
}
