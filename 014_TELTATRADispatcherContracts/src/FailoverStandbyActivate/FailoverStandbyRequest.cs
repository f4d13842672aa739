/*
 * Serializable argument of FailoverSetStandby, holding a primary flag, a flag for sending a
 * message, and the message text.
 */
using System.Runtime.Serialization;

namespace TELTATRA.Dispatcher.Contracts.FailoverStandbyActivate
{
    [DataContract]
    public class FailoverStandbyRequest
    {
        [DataMember(Order = 1)]
        public bool IsPrimary { get; set; }

        [DataMember(Order = 2)]
        public bool ShouldSendMessage { get; set; }

        [DataMember(Order = 3)]
        public string Message { get; set; }
    }
}
