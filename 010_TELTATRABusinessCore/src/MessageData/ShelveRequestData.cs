/*
 * Adds a shelf expiration time to the acknowledge request data it extends.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ShelveRequestData : AckRequestData
    {
        /// <summary>
        /// Expiration date of system wide shelf.
        /// </summary>
        [DataMember(Order = 1)]
        public DateTime Expiration { get; set; }
    }
}
