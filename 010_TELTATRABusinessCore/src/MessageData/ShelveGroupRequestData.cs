/*
 * Asks to shelve every alarm of a named group until the expiration time, recording who asked and
 * why. Group, actor and comment are always serialized, even when null.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ShelveGroupRequestData
    {
        [DataMember(Order = 1)]
        public string Group { get; set; }

        [DataMember(Order = 2)]
        public string Actor { get; set; }

        [DataMember(Order = 3)]
        public string Comment { get; set; }
        
        /// <summary>
        /// Expiration date of system wide shelf.
        /// </summary>
        [DataMember(Order = 4)]
        public DateTime Expiration { get; set; }
    }
}
