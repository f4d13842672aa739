/*
 * Links a report to a utilizer for DataContract transport. The report is named and identified by
 * an integer, and the utilizer type is a string.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.DTOs
{
    [DataContract]
    public class ReportUtilizerDto: DtoBase
    {
        [DataMember(Order = 1)]
        public override Guid Id { get; set; }

        [DataMember(Order = 2)]
        public override DateTime CreatedDate { get; set; }

        [DataMember(Order = 3)]
        public override DateTime LastModifiedDate { get; set; }

        [DataMember(Order = 4)]
        public override int Version { get; set; }

        [DataMember(Order = 5)]
        public string ReportName { get; set; }

        /// <summary>
        /// This identifier is an int, unlike the Guid Id used by the DTOs.
        /// </summary>
        [DataMember(Order = 6)]
        public int ReportId { get; set; }

        [DataMember(Order = 7)]
        public string UtilizerType { get; set; }
    }
}
