/*
 * One named licence option with its value and the period it is valid, from activation to
 * expiration date, all kept as public fields.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class LicenseOption
    {
        [DataMember(Order = 1)]
        public string Name;

        [DataMember(Order = 2)]
        public string Value;

        [DataMember(Order = 3)]
        public DateTime ActivationDate;

        [DataMember(Order = 4)]
        public DateTime ExpirationDate;
    }
}
