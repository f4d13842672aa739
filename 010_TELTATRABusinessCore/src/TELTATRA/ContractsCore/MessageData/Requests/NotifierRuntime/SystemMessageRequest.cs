/*
 * Serializable request carrying a system message: its topic, text and type, plus targeting by a
 * flag for all connections, a connection id and a role id.
 */
#region Usings

using TELTATRA.ContractsCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using System;
using System.Runtime.Serialization;

#endregion

namespace TELTATRA.ContractsCore.MessageData.Requests.NotifierRuntime
{
    [DataContract]
    public class SystemMessageRequest
    {
        [DataMember(Order = 1)]
        public string Topic { get; set; }

        [DataMember(Order = 2)]
        public string Message { get; set; }

        [DataMember(Order = 3)]
        public SystemMessageType MessageType { get; set; }
        
        [DataMember(Order = 4)]
        public bool NotifyAllConnection { get; set; }

        /// <summary>
        /// The Guid members have no EmitDefaultValue setting, so an unset id is still serialized as
        /// Guid.Empty.
        /// </summary>
        [DataMember(Order = 5)]
        public Guid ConnectionId { get; set; }

        [DataMember(Order = 6)]
        public Guid RoleId { get; set; }
    }
}
