/*
 * Names a module by type, peer group and system; the constructor fills peer group and system with
 * "Default" when not given, and null strings are omitted when serialized.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ModuleInfo
    {
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string Type { get; set; }
        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string PeerGroup { get; set; }
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string System { get; set; }

        public ModuleInfo(string type, string peerGroup = "Default", string system = "Default")
        {
            Type = type;
            PeerGroup = peerGroup;
            System = system;
        }
    }
}
