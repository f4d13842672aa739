/*
 * Carries one alarm occurrence as a data contract: a lifetime id and activation time, nested parts
 * for source, condition, value, state and changes, plus labels, attachments, actor and comment.
 * The constructor fills every nested part and both collections, so a new event can be populated
 * without null checks. UniqueAlarmId derives a key from the lifetime id and three Alarm fields.
 * Clone deep-copies through a serializer round trip, and SameState compares only the State parts.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    [KnownType(typeof(AlarmEntityInfo))]
    [KnownType(typeof(ConditionInfo))]
    [KnownType(typeof(VTQ))]
    [KnownType(typeof(StateFlags))]
    [KnownType(typeof(ChangeFlags))]
    [KnownType(typeof(StrategyInfo))]
    [KnownType(typeof(LabelInfo))]
    [KnownType(typeof(AttachmentInfo))]
    public class AlarmEvent : ICloneable
    {
        [IgnoreDataMember]
        public UniqueAlarmId UniqueAlarmId
        {
            // Builds a new UniqueAlarmId on every read from the current values, with LinkName
            // taken from SourceName. Later edits to AlarmLifetimeId or Alarm show in the next
            // read, and the getter throws if Alarm is null.
            get
            {
                return new UniqueAlarmId()
                {
                    AlarmLifetimeId = AlarmLifetimeId,
                    SubSystem = Alarm.SubSystem,
                    SourceType = Alarm.SourceType,
                    LinkName = Alarm.SourceName
                };
            }
        }

        [DataMember(Order = 1)]
        [DefaultValue("")]
        public string AlarmLifetimeId { get; set; }

        [DataMember(Order = 2)]
        public DateTime ActiveTime { get; set; }

        [DataMember(Order = 3)]
        [DefaultValue(null)]
        public AlarmEntityInfo Alarm { get; set; }

        [DataMember(Order = 4)]
        [DefaultValue(null)]
        public ConditionInfo Condition { get; set; }

        [DataMember(Order = 5)]
        [DefaultValue(null)]
        public VTQ Vtq { get; set; }

        [DataMember(Order = 6)]
        [DefaultValue(null)]
        public StateFlags State { get; set; }

        [DataMember(Order = 7)]
        [DefaultValue(null)]
        public ChangeFlags Changes { get; set; }

        [DataMember(Order = 9, EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Collection<LabelInfo> Labels { get; private set; }

        [DataMember(Order = 10, EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Collection<AttachmentInfo> Attachments { get; private set; }

        [DataMember(Order = 11, EmitDefaultValue = false)]
        [DefaultValue("")]
        public string Actor { get; set; }

        [DataMember(Order = 12, EmitDefaultValue = false)]
        [DefaultValue("")]
        public string Comment { get; set; }

        /// <summary>
        /// Writes this event to a memory stream and reads it back, so the copy shares no nested
        /// objects with the original. Deserialization does not run the constructor, so the copy's
        /// members come only from the stream.
        /// </summary>
        public object Clone()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                DataContractSerializer dcs = new DataContractSerializer(typeof(AlarmEvent));
                dcs.WriteObject(ms, this);
                ms.Flush();
                // Rewinds to the start; without this, ReadObject would begin reading at the end of
                // the written data.
                ms.Position = 0;
                return dcs.ReadObject(ms);
            }
        }

        public AlarmEvent()
        {
            // Local time, not UTC.
            ActiveTime = DateTime.Now;

            Alarm = new AlarmEntityInfo();
            Condition = new ConditionInfo();
            Vtq = new VTQ();
            State = new StateFlags();
            Changes = new ChangeFlags();

            Labels = new Collection<LabelInfo>();
            Attachments = new Collection<AttachmentInfo>();
        }

        /// <summary>
        /// False for a null other; otherwise the result is whatever StateFlags.Equals decides.
        /// </summary>
        public bool SameState(AlarmEvent other)
        {
            return ((other != null) && State.Equals(other.State));
        }
    }
}
