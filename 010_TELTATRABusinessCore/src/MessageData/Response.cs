/*
 * Wraps a single result value so it can travel as a data contract.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract]
    public class Response<TResult>
    {
        [DataMember(Order = 1)]
        public TResult Result { get; set; }
    }
}
