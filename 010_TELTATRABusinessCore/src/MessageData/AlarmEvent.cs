/*
 * Carries one alarm occurrence between modules: its source, condition, value/time/quality sample,
 * state flags and changes, plus optional labels, attachments, actor and comment. The constructor
 * fills every nested part so code can write into them at once. Clone makes an independent deep
 * copy by serializing the whole contract and reading it back, while UniqueAlarmId and SameState
 * derive identity and a state comparison from the stored parts.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace TELTATRA.BusinessCore.MessageData
{
    /// <summary>
    /// The KnownType list lets DataContractSerializer resolve the nested contract types.
    /// </summary>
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
        public object Clone()
        {
            // Every data member, nested objects and collections included, is rebuilt from the
            // stream, so the copy shares no references with the original.
            using (var stream = new MemoryStream())
            {
                var serializer = new DataContractSerializer(typeof(AlarmEvent));

                serializer.WriteObject(stream, this);
                stream.Flush();
                // The stream must be rewound after writing, otherwise ReadObject starts at the end
                // and fails.
                stream.Position = 0;

                return serializer.ReadObject(stream) as AlarmEvent;
            }
        }

        /// <summary>
        /// Computed on each read and never serialized; it reads Alarm, so Alarm must not be null,
        /// and SourceName becomes the LinkName part.
        /// </summary>
        [IgnoreDataMember]
        public UniqueAlarmId UniqueAlarmId => new UniqueAlarmId
        {
            AlarmLifetimeId = AlarmLifetimeId,
            SubSystem = Alarm.SubSystem,
            SourceType = Alarm.SourceType,
            LinkName = Alarm.SourceName
        };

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

        [DataMember(Order = 8, EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Collection<LabelInfo> Labels { get; private set; }

        [DataMember(Order = 9, EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Collection<AttachmentInfo> Attachments { get; private set; }

        [DataMember(Order = 10, EmitDefaultValue = false)]
        [DefaultValue("")]
        public string Actor { get; set; }

        [DataMember(Order = 11, EmitDefaultValue = false)]
        [DefaultValue("")]
        public string Comment { get; set; }

        [DataMember(Order = 12)]
        public bool IsBypassed { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors, so these defaults, including the
        /// local-time ActiveTime, apply only to events built in code.
        /// </summary>
        public AlarmEvent()
        {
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
        /// Compares only the acknowledged, active and suppressed flags; a null other gives false.
        /// </summary>
        public bool SameState([CanBeNull] AlarmEvent other)
        {
            return other != null && State.Equals(other.State);
        }
    }
}
