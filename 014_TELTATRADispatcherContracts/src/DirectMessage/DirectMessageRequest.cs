/*
 * Serializable message request holding a topic, text and message type, plus addressing fields: a
 * notify-all flag and connection and role Guids.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.ContractsCore.Enumerations;

namespace TELTATRA.Dispatcher.Contracts.DirectMessage
{
    [DataContract]
    public class DirectMessageRequest
    {
        [DataMember(Order = 1)]
        public string Topic { get; set; }
        [DataMember(Order = 2)]
        public string Message { get; set; }
        [DataMember(Order = 3)]
        public SystemMessageType MessageType { get; set; }
        [DataMember(Order = 4)]
        public bool IsNotifyAll { get; set; }
        [DataMember(Order = 5)]
        public Guid ConnectionId { get; set; }
        [DataMember(Order = 6)]
        public Guid RoleId { get; set; }

        /// <summary>
        /// Leaves Topic and Message null and every other member at its type default, so IsNotifyAll
        /// is false, unlike with the other constructor.
        /// </summary>
        public DirectMessageRequest() { }
        /// <summary>
        /// By default this sends an Information message with IsNotifyAll true; new Guid() gives
        /// Guid.Empty for connectionId and roleId, since optional parameters need compile-time
        /// constants.
        /// </summary>
        public DirectMessageRequest(string topic, string message, 
            SystemMessageType messageType = SystemMessageType.Information,
            bool isNotifyAll = true,
            Guid connectionId = new Guid(),
            Guid roleId = new Guid())
        {
            Topic = topic;
            Message = message;
            MessageType = messageType;
            IsNotifyAll = isNotifyAll;
            ConnectionId = connectionId;
            RoleId = roleId;
        }
    }
}
