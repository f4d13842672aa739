/*
 * Names a module by type, peer group and system as a data contract.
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
        
        /// <summary>
        /// Peer group and system become "Default" only when the caller omits them; an explicit null
        /// stays null. DataContractSerializer needs no parameterless constructor, so this single
        /// one is enough for serialization.
        /// </summary>
        public ModuleInfo(string type, string peerGroup = "Default", string system = "Default")
        {
            this.Type = type;
            this.PeerGroup = peerGroup;
            this.System = system;
        }
    }
}
