/*
 * Serializable connection record holding a name, description, type, connection string,
 * acknowledgeable flag, schedule id and contact id, along with collections of role and label ids.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
	[DataContract]
	public class GeneralConnectionDto : DtoBase, IConnection
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public string Description { get; set; }
		
		[DataMember]
		public string Type { get; set; }

		[DataMember]
		public bool Acknowledgeable { get; set; }

		[DataMember]
		public string ConnectionString { get; set; }

		[DataMember]
		public Guid Schedule { get; set; }

		[DataMember]
		public Collection<Guid> Roles { get; private set; }

		[DataMember]
		public Collection<Guid> Labels { get; private set; }

		[DataMember]
		public Guid ContactId { get; set; }

		/// <summary>
		/// Both collections start empty so callers can add ids straight away, and their private
		/// setters stop outside code from replacing either list.
		/// </summary>
		public GeneralConnectionDto()
		{
			Roles = new Collection<Guid>();
			Labels = new Collection<Guid>();
		}
	}
}
