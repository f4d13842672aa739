/*
 * Data contract for a request to acknowledge the alarm named by AlarmId. The constructor creates
 * AlarmId, so a new instance never starts with a null id.
 */
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class AckRequestData
    {
        [DataMember(Order = 1)]
        public UniqueAlarmId AlarmId { get; set; }

        /// <summary>
        /// Because EmitDefaultValue is false, Actor and Comment are left out of the serialized form
        /// while they are null.
        /// </summary>
        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Actor { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string Comment { get; set; }

        public AckRequestData()
        {
            AlarmId = new UniqueAlarmId();
        }
    }
}
