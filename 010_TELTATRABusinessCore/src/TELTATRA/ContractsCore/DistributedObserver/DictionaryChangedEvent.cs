/*
 * Generic serializable notice that one dictionary entry changed, holding the action, key and
 * value. ToString formats it as the action, the key in brackets, a colon, then the value.
 */
using System.Runtime.Serialization;

namespace TELTATRA.ContractsCore.DistributedObserver
{
    [DataContract]
    public class DictionaryChangedEvent<TKey, TValue>
    {
        [DataMember(Order = 1)]
        public ChangeAction Action { get; set; }

        [DataMember(Order = 2)]
        public TKey Key { get; set; }

        [DataMember(Order = 3)]
        public TValue Value { get; set; }

        public override string ToString()
        {
            return $"{Action} [{Key}]:{Value}";
        }
    }
}
