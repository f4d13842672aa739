using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
    /// <summary>
    /// Schedule information
    /// </summary>
    [DataContract]
    public class ScheduleDto : DtoBase, ISchedule
    {
        /// <inheritdoc />
        [DataMember]
        public string Name { get; set; }

        /// <inheritdoc />
        [DataMember]
        public string Description { get; set; }
    }
}
