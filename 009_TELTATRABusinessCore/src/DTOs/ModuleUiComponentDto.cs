/*
 * Serializable description of a module UI component: its type, version, relative path, file name,
 * and whether it uses the GUI service.
 */
using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
	/// <summary>
	/// Unlike the other DTOs this one does not derive from DtoBase, so it carries no Id, timestamps
	/// or version counter.
	/// </summary>
	[DataContract]
	public class ModuleUiComponentDto : IModuleUIComponentDto
	{
		[DataMember]
		public string Type { get; set; }
		[DataMember]
		public Version Version { get; set; }
		[DataMember]
		public string RelativePath { get; set; }
		[DataMember]
		public string FileName { get; set; }
		[DataMember]
		public bool UseGuiService { get; set; }
	}
}
