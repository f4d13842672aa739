/*
 * Identifies a connection by id and type, with an optional name and connection string, as a data
 * contract. The three constructors differ only in how many of these members they fill.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ConnectionInfo
    {
        /// <summary>
        /// Guid.Empty is already the default, so this initializer only restates it. An unset id is
        /// left out of the serialized output.
        /// </summary>
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public Guid ConnectionId { get; set; } = Guid.Empty;
        
        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string ConnectionType { get; set; }
        
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string ConnectionName { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string ConnectionString { get; set; }

        /// <summary>
        /// Leaves every member at its default, so an instance serialized this way writes no members
        /// at all.
        /// </summary>
        public ConnectionInfo()
        {
        }
        
        public ConnectionInfo(Guid connectionId, string connectionType)
        {
            ConnectionId = connectionId;
            ConnectionType = connectionType;
        }

        public ConnectionInfo(Guid connectionId, string connectionType, string connectionName, string connectionString)
        {
            ConnectionId = connectionId;
            ConnectionType = connectionType;
            ConnectionName = connectionName;
            ConnectionString = connectionString;
        }
    }
}
