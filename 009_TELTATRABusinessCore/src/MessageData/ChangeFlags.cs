/*
 * Records which parts of an alarm changed in one event, as boolean flags plus the time of the last
 * state change.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ChangeFlags
    {
        [DataMember(Order = 1)]
        public bool ChangeAcked { get; set; }

        [DataMember(Order = 2)]
        public bool ChangeActive { get; set; }

        [DataMember(Order = 3)]
        public bool ChangeQuality { get; set; }

        [DataMember(Order = 4)]
        public bool ChangeValue { get; set; }

        [DataMember(Order = 5)]
        public bool ChangeSuppressed { get; set; }

        /// <summary>
        /// Omitted from output while it equals DateTime.MinValue, its default, whereas the boolean
        /// flags are always written.
        /// </summary>
        [DataMember(Order = 6, EmitDefaultValue = false)]
        public DateTime LastStateChangeTime { get; set; }

        [DataMember(Order = 7)]
        public bool ChangeCondition { get; set; }
    }
}
