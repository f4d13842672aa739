using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Defines members of any Strategy to be used 
    /// by the Strategy collection class.
    /// </summary>
    public interface IStrategy : IDtoBase
    {
        /// <summary>
        /// Gets the strategy's Name value.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the strategy's Description value.
        /// </summary>
        string Description { get; }
    }
}
