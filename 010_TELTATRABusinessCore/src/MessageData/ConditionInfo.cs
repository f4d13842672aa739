/*
 * Describes the condition that raised an alarm: its name, category, text, severity, limit details
 * and engineering units. Limit values are kept as strings, so they travel as text and are not
 * parsed here.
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
        /// Severity is always written, so 0 travels explicitly; NativeSeverity keeps the source's
        /// own text and is dropped when null.
        /// </summary>
        [DataMember(Order = 5)]
        public int Severity { get; set; }

        [DataMember(Order = 6, EmitDefaultValue = false)]
        public string Limit { get; set; }

        [DataMember(Order = 7, EmitDefaultValue = false)]
        public string LimitType { get; set; }

        /// <summary>
        /// Limit operator, currently used for threshold alarms. 
        /// Previously found in B250 that used the relationship c / n / e 
        /// for current is less, nominal, error. H/L only current is high / low.
        /// All values should be read as a string container one of the values H, L, N, E, C, U. 
        /// If empty then this method should not be used.
        /// </summary>
        [DataMember(Order = 8, EmitDefaultValue = false)]
        public string LimitOperator { get; set; }

        [DataMember(Order = 9, EmitDefaultValue = false)]
        public string EngineeringUnits { get; set; }
    }
}
