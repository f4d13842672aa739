/*
 * Names a system, "Default" unless another name is given; a null name is left out when serialized.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class SystemInfo
    {
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string Name { get; set; }

        public SystemInfo(string name = "Default")
        {
            Name = name;
        }
    }
}
