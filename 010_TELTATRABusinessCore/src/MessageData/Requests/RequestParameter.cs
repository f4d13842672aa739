/*
 * A generic wrapper that carries one value as its only data-contract member.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData.Requests
{
    [DataContract]
    public class RequestParameter<TData>
    {
        [DataMember(Order = 1)]
        public TData Parameter { get; set; }

        /// <summary>
        /// This lets a bare value stand wherever a wrapper is expected; for example, 5 becomes a
        /// RequestParameter&lt;int&gt; whose Parameter is 5. A null value still yields a non-null
        /// wrapper.
        /// </summary>
        public static implicit operator RequestParameter<TData>(TData d)
        {
            return new RequestParameter<TData> {Parameter = d};
        }
    }
}
