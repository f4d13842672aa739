/*
 * An alarm identity built from four strings, with value equality so that two instances holding the
 * same strings count as one key in lists, sets and dictionaries. Strings that are null are left
 * out of the serialized form. The fields must stay unchanged while an instance is a dictionary key
 * or set member, or lookups will miss it.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class UniqueAlarmId
    {
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string AlarmLifetimeId { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string SubSystem { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string SourceType { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string LinkName { get; set; }

        public override int GetHashCode()
        {
            // Concatenation treats null as empty, so null and "" hash alike even though Equals
            // tells them apart. Different splits such as "ab"+"c" and "a"+"bc" also share a hash,
            // and Equals separates them too.
            return (AlarmLifetimeId + SourceType + SubSystem + LinkName).GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is UniqueAlarmId)
            {
                var otherId = obj as UniqueAlarmId;
                return ((AlarmLifetimeId == otherId.AlarmLifetimeId) && 
                        (SubSystem == otherId.SubSystem) && 
                        (SourceType == otherId.SourceType) && 
                        (LinkName == otherId.LinkName));
            }
            return false;
        }
    }
}
