using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.DTOs
{
    /// <summary>
    /// Utilizer for a report
    /// </summary>
    [DataContract]
    public class ReportUtilizerDto : DtoBase
    {
        /// <summary>
        /// Name of Report
        /// </summary>
        [DataMember]
        public string ReportName { get; set; }

        /// <summary>
        /// Id of Report
        /// </summary>
        [DataMember]
        public int ReportId { get; set; }

        /// <summary>
        /// Utilizer Type
        /// </summary>
        [DataMember]
        public string UtilizerType { get; set; }
    }
}
