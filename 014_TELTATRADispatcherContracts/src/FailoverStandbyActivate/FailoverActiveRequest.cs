/*
 * Serializable argument of FailoverSetActive; unlike FailoverStandbyRequest it carries a Reset
 * flag, which moves the later members' order numbers up by one.
 */
using System.Runtime.Serialization;

namespace TELTATRA.Dispatcher.Contracts.FailoverStandbyActivate
{
    [DataContract]
    public class FailoverActiveRequest
    {
        [DataMember(Order = 1)]
        public bool IsPrimary { get; set; }

        [DataMember(Order = 2)]
        public bool Reset { get; set; }

        [DataMember(Order = 3)]
        public bool ShouldSendMessage { get; set; }

        [DataMember(Order = 4)]
        public string Message { get; set; }
    }
}
