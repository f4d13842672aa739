/*
 * Holds a value as text together with its type name, an event time and a quality string. EventTime
 * is always serialized, while the string members are left out when they are null.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class VTQ
    {
        [DataMember(Order = 1, EmitDefaultValue = false)] public string Value { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)] public string ValueType { get; set; }

        [DataMember(Order = 3)] public DateTime EventTime { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)] public string Quality { get; set; }

        /// <summary>
        /// This constructor leaves EventTime at DateTime.MinValue and all strings null.
        /// </summary>
        public VTQ() { }

        public VTQ(string value, string valueType, DateTime eventTime, string quality)
        {
            Value = value;
            ValueType = valueType;
            EventTime = eventTime;
            Quality = quality;
        }

        public VTQ(object value, DateTime eventTime, string quality)
        {
            // A non-null value is stored through ToString, so its format follows the current
            // culture; for example, a double 1.5 gives "1,5" under German culture. ValueType is
            // the short type name, such as "Double". A null value becomes an empty Value with
            // ValueType "NULL".
            if (value != null)
            {
                Value = value.ToString();
                ValueType = value.GetType().Name;
            }
            else
            {
                Value = string.Empty;
                ValueType = "NULL";
            }
            EventTime = eventTime;
            Quality = quality;
        }
    }
}
