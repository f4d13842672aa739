/*
 * Lists license options as public serializable fields, each with a name, a value, an activation
 * date and an expiration date.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TELTATRA.Licensing.OEM;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class LicenseInfo
    {
        [DataMember] 
        public List<LicenseOption> Options;
    }
    
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class LicenseOption
    {
        /// <summary>
        /// These members carry no Order or EmitDefaultValue, so null strings and default dates are
        /// still written.
        /// </summary>
        [DataMember] 
        public string Name;
        [DataMember] 
        public string Value;
        [DataMember] 
        public DateTime ActivationDate;
        [DataMember] 
        public DateTime ExpirationDate;
    }
}
