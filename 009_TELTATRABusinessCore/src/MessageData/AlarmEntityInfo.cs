/*
 * Holds the descriptive identity of an alarm source as a data contract of eight optional strings,
 * serialized in the order set by each Order value.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class AlarmEntityInfo
    {
        /// <summary>
        /// With EmitDefaultValue false, a null string is left out of the serialized output, and
        /// deserializing such output leaves it null. The same holds for every member here.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string NativeId { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string Area { get; set; }

        [DataMember(Order = 5, EmitDefaultValue = false)]
        public string SourceName { get; set; }

        [DataMember(Order = 6, EmitDefaultValue = false)]
        public string System { get; set; }

        [DataMember(Order = 7, EmitDefaultValue = false)]
        public string SubSystem { get; set; }

        [DataMember(Order = 8, EmitDefaultValue = false)]
        public string SourceType { get; set; }
    }
}
