/*
 * Identifies a data source connection by id, type, name and connection string. The constructors
 * only assign members and none validates them; the parameterless one leaves everything at its
 * default, which is also what a receiver sees for members the sender never set.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
	/// <summary>
	/// Represents a connection to a data source.
	/// </summary>
	[DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
	public class ConnectionInfo
	{
		/// <summary>
		/// Constructs an instance of ConnectionInfo.
		/// </summary>
		public ConnectionInfo()
		{
		}

		/// <summary>
		/// Constructs an instance of ConnectionInfo.
		/// </summary>
		/// <param name="connectionId">The uniqueId for the connection.</param>
		/// <param name="connectionType">The type of the connection.</param>
		public ConnectionInfo(Guid connectionId, string connectionType)
		{
			// Name and connection string stay null here and are left out when serialized, as is a
			// Guid.Empty id, since every member has EmitDefaultValue false.
			ConnectionId = connectionId;
			ConnectionType = connectionType;
		}
		
		/// <summary>
		/// Constructs an instance of ConnectionInfo.
		/// </summary>
		/// <param name="connectionId">The uniqueId for the connection.</param>
		/// <param name="connectionType">The type of the connection.</param>
		/// <param name="connectionName">The name of connection.</param>
		/// <param name="connectionString">The connection string.</param>
		public ConnectionInfo(Guid connectionId, string connectionType, string connectionName,
			string connectionString)
		{
			// Assigns all four members directly; an empty Guid or null strings are accepted and
			// simply omitted from the serialized form.
			ConnectionId = connectionId;
			ConnectionType = connectionType;
			ConnectionName = connectionName;
			ConnectionString = connectionString;
		}

		/// <summary>
		/// The uniqueId for the connection.
		/// </summary>
		[DataMember(Order = 1, EmitDefaultValue = false)]
		public Guid ConnectionId { get; set; }

		/// <summary>
		/// The type of the connection.
		/// </summary>
		[DataMember(Order = 2, EmitDefaultValue = false)]
		public string ConnectionType { get; set; }

		/// <summary>
		/// The name of connection.
		/// </summary>
		[DataMember(Order = 3, EmitDefaultValue = false)]
		public string ConnectionName { get; set; }

		/// <summary>
		/// The connection string.
		/// </summary>
		[DataMember(Order = 4, EmitDefaultValue = false)]
		public string ConnectionString { get; set; }
	}
}
