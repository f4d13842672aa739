using System.Runtime.Serialization;

using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
    /// <summary>
    /// Role information
    /// </summary>
    [DataContract]
    public class RoleDto : DtoBase, IRoleDto
    {
        /// <inheritdoc />
        [DataMember]
        public string Name { get; set; }

        /// <inheritdoc />
        [DataMember]
        public string Description { get; set; }

        /// <inheritdoc />
        [DataMember]
        public string ForegroundColor { get; set; }

        /// <inheritdoc />
        [DataMember]
        public string BackgroundColor { get; set; }
    }
}
