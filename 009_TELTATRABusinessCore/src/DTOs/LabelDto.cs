/*
 * Serializable label definition with a name, a description and foreground and background colours,
 * all kept as plain strings with no format checking here.
 */
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
	[DataContract]
	public class LabelDto : DtoBase, ILabelDto
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string ForegroundColor { get; set; }

		[DataMember]
		public string BackgroundColor { get; set; }
	}
}
