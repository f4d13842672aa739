/*
 * Records which parts of an alarm differ from its previous event, with the time of the last state
 * change, so receivers can react only to what changed. An AlarmEvent always carries one of these,
 * created empty by its constructor.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    /// <summary>
    /// All flags default to false; LastStateChangeTime is left out of the serialized form while it
    /// holds DateTime.MinValue.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ChangeFlags
    {
        /// <summary>
        /// True if the acknowledged state has changed.
        /// </summary>
        [DataMember(Order = 1)]
        public bool ChangeAcked { get; set; }

        /// <summary>
        /// True if the active state has changed.
        /// </summary>
        [DataMember(Order = 2)]
        public bool ChangeActive { get; set; }

        /// <summary>
        /// True if the VTQ quality has changed.
        /// </summary>
        [DataMember(Order = 3)]
        public bool ChangeQuality { get; set; }

        /// <summary>
        /// True if the VTQ value has changed.
        /// </summary>
        [DataMember(Order = 4)]
        public bool ChangeValue { get; set; }

        /// <summary>
        /// True if the suppressed state has changed.
        /// </summary>
        [DataMember(Order = 5)]
        public bool ChangeSuppressed { get; set; }

        /// <summary>
        /// The time of the last event
        /// </summary>
        [DataMember(Order = 6, EmitDefaultValue = false)]
        public DateTime LastStateChangeTime { get; set; }

        /// <summary>
        /// True if the alarm condition has changed.
        /// </summary>
        [DataMember(Order=7)]
        public bool ChangeCondition { get; set; }
    }
}
