/*
 * Lists the licence options granted; the list is null until something assigns it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class LicenseInfo
    {
        [DataMember(Order = 1)]
        public List<LicenseOption> Options;
    }
}
