/*
 * Serializable general item with name, area, alarm point and source type text plus label ids; it
 * has the alarm subscription's shape without condition or priority.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
	[DataContract]
	public class GeneralItemDto : DtoBase, IGeneralItem
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string AreaDescription { get; set; }

		[DataMember]
		public string AlarmPointDescription { get; set; }

		[DataMember]
		public string SourceType { get; set; }

		[DataMember]
		public Collection<Guid> Labels { get; private set; }

		public GeneralItemDto()
		{
			Labels = new Collection<Guid>();
		}
	}
}
