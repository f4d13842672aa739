/*
 * Holds an alarm's acknowledged, active and suppressed state.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class StateFlags
    {
        [DataMember(Order = 1)]
        public bool IsAcked { get; set; }

        [DataMember(Order = 2)]
        public bool IsActive { get; set; }

        [DataMember(Order = 3)]
        public bool IsSuppressed { get; set; }

        /// <summary>
        /// An overload, not an override: it compares the three flags, while Equals(object) and
        /// GetHashCode keep reference behaviour.
        /// </summary>
        public bool Equals(StateFlags other)
        {
            return IsAcked == other.IsAcked &&
                   IsActive == other.IsActive &&
                   IsSuppressed == other.IsSuppressed;
        }
    }
}
