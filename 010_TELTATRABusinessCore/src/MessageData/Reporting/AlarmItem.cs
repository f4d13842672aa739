/*
 * An alarm report entry that extends Item with a value, time and quality sample, entity and
 * condition details, labels, state flags and actor and comment text, all as data-contract members.
 * The constructor creates every nested object, so a new item can be filled in without null checks.
 * Labels has a private setter, so callers fill it through Add.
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
    [KnownType(typeof (AlarmEntityInfo))]
    [KnownType(typeof(LabelInfo))]
    [KnownType(typeof(ConditionInfo))]
    [KnownType(typeof(StateFlags))]
    [KnownType(typeof(VTQ))]
    [ProtoContract]
    public class AlarmItem : Item
    {
        /// <summary>
        /// Order values start again at 1 here because DataContractSerializer writes the base Item
        /// members first and then these.
        /// </summary>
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

        [DataMember(Order =5)]
        [DefaultValue(null)]
        public ConditionInfo ConditionInfo { get; set; }

        [DataMember(Order =6)]
        [DefaultValue(null)]
        public StateFlags State { get; set; }

        [DataMember(Order =7)]
        public string Actor { get; set; }

        [DataMember(Order =8)]
        public string Comment { get; set; }

        public AlarmItem()
        {
            ItemInfo = new AlarmEntityInfo();
            ConditionInfo = new ConditionInfo();
            Vtq = new VTQ();
            State = new StateFlags();
            // DataContractSerializer does not run this constructor when it deserializes, so an
            // incoming message with no Labels element leaves Labels null.
            Labels = new Collection<LabelInfo>();
        }
    }
}
