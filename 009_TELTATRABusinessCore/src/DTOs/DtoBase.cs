/*
 * Common identity and tracking fields shared by the serializable transfer objects; derived data
 * contracts inherit these four data members alongside their own.
 */
using System;
using TELTATRA.BusinessCore.Interfaces;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.DTOs
{
	[DataContract]
	public abstract class DtoBase : IDtoBase
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public DateTime CreatedDate { get; set; }

		[DataMember]
		public DateTime LastModifiedDate { get; set; }

		[DataMember]
		public int Version { get; set; }

		protected DtoBase() 
		{ 
		}
	}
}
