/*
 * Serializable alarm subscription carrying name, area, alarm point and condition text, plus
 * priority and source type as strings and a list of label ids, on top of the base identity fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
	[DataContract]
	public class GeneralAlarmSubscriptionDto : DtoBase, IAlarmSubscription
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string AreaDescription { get; set; }

		[DataMember]
		public string AlarmPointDescription { get; set; }

		[DataMember]
		public string ConditionDescription { get; set; }

		[DataMember]
		public string Priority { get; set; }

		[DataMember]
		public string SourceType { get; set; }

		/// <summary>
		/// The setter is private, so callers add or remove ids rather than replacing the list.
		/// </summary>
		[DataMember]
		public Collection<Guid> Labels { get; private set; }

		public GeneralAlarmSubscriptionDto() 
		{
			Labels = new Collection<Guid>();
		}
	}
}
