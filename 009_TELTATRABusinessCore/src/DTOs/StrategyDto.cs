using System.Runtime.Serialization;

using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.DTOs
{
    /// <summary>
    /// Strategy information
    /// </summary>
    [DataContract]
    public class StrategyDto : DtoBase, IStrategy
    {
        /// <inheritdoc />
        [DataMember]
        public string Name { get; set; }

        /// <inheritdoc />
        [DataMember]
        public string Description { get; set; }
    }
}
