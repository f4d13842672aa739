/*
 * Describes the condition that raised an alarm. It holds a name, category and description,
 * severity both as source text and as an integer, and the limit, limit type, operator and
 * engineering units the alarm was judged against.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ConditionInfo
    {
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Category { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string NativeSeverity { get; set; }

        /// <summary>
        /// Unlike the string members, Severity is always serialized, including when it is zero.
        /// </summary>
        [DataMember(Order = 5)]
        public int Severity { get; set; }

        [DataMember(Order = 6, EmitDefaultValue = false)]
        public string Limit { get; set; }

        [DataMember(Order = 7, EmitDefaultValue = false)]
        public string LimitType { get; set; }

        [DataMember(Order = 8, EmitDefaultValue = false)]
        public string LimitOperator { get; set; }

        [DataMember(Order = 9, EmitDefaultValue = false)]
        public string EngineeringUnits { get; set; }
    }
}
