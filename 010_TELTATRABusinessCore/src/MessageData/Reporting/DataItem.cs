/*
 * A plain data report entry: an Item plus engineering units, one value, time and quality sample,
 * entity details and labels, without the condition, state, actor and comment that AlarmItem adds.
 * The constructor creates the nested objects in advance.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using ProtoBuf;

namespace TELTATRA.BusinessCore.MessageData.Reporting
{
    [Serializable]
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    [KnownType(typeof(AlarmEntityInfo))]
    [KnownType(typeof(LabelInfo))]
    [KnownType(typeof(VTQ))]
    [ProtoContract]
    public class DataItem : Item
    {
        [DataMember(Order = 1)]
        public string EngineeringUnits { get; set; }

        [DataMember(Order = 2)]
        [DefaultValue(null)]
        public VTQ Vtq { get; set; }

        [DataMember(Order = 3)]
        [DefaultValue(null)]
        public AlarmEntityInfo ItemInfo { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Collection<LabelInfo> Labels { get; private set; }

        public DataItem()
        {
            ItemInfo = new AlarmEntityInfo();
            Vtq = new VTQ();
            // Deserialization skips this constructor, so Labels stays null when the element is
            // missing, as it does in AlarmItem.
            Labels = new Collection<LabelInfo>();
        }
    }
}
