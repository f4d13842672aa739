/*
 * Names one connection by a string id and its type, whereas the subscribe requests give the
 * connection id as a Guid.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.DispatcherConfiguration
{
    [DataContract]
    public class ConnectionUpdateRequest
    {
        [DataMember(Order = 1)]
        public string ConnectionId { get; set; }

        [DataMember(Order = 2)]
        public string ConnectionType { get; set; }
    }
}
