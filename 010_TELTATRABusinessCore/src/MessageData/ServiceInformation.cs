/*
 * Names a service contract and where it is reached; the location is optional and null when not
 * given to the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ServiceInformation
    {
        [DataMember(Order = 1)]
        public string Contract { get; set; }

        [DataMember(Order = 2)]
        public Uri Location { get; set; }

        public ServiceInformation(string contract, Uri location = null)
        {
            Contract = contract;
            Location = location;
        }
    }
}
