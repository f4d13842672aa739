using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.DTOs
{
    /// <summary>
    /// Role Utilizer 
    /// </summary>
    [DataContract]
    public class UtilizerDto : DtoBase
    {
        /// <summary>
        /// Route Utilizer name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Utilizer type
        /// </summary>
        [DataMember]
        public string UtilizerType { get; set; }
    }
}
