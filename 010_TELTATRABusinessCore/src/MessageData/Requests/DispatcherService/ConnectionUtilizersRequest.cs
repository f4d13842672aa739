/*
 * Asks about one connection by Guid, filtered by a module type string.
 * HasConnectionUtilizersRequest is the form for several connections.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests.DispatcherService
{
    [DataContract]
    public class ConnectionUtilizersRequest
    {
        [DataMember(Order = 1)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 2)]
        public string ModuleType { get; set; }
    }
}
