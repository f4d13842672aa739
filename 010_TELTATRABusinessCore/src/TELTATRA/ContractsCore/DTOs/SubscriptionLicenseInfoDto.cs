/*
 * Serializable summary of a subscription license: whether it applies, how much time remains and
 * when it expires.
 */
#region Usings

using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Security;

#endregion

namespace TELTATRA.ContractsCore.DTOs
{
    [DataContract]
    public class SubscriptionLicenseInfoDto
    {
        [DataMember(Order = 1)]
        public bool IsSubscriptionLicense { get; set; }

        [DataMember(Order = 2)]
        public TimeSpan RemainingTime { get; set; }

        [DataMember(Order = 3)]
        public DateTime ExpirationDate { get; set; }
    }
}
