/*
 * Serializable report entry with a name, description and number.
 */
using TELTATRA.BusinessCore.Interfaces;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.DTOs
{
	/// <summary>
	/// This is an explicit contract namespace, unlike the sibling DTOs, so both ends of the wire
	/// must use this exact string.
	/// </summary>
	[DataContract(Namespace = "TELTATRA.BusinessCore.DTOs")]
	public class GeneralReportDto : DtoBase, IReport
	{
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public string Description { get; set; }
		
		[DataMember]
		public int Number { get; set; }
	}
}
