/*
 * Defines the data contracts that the alarm notification service exchanges over WCF, plus
 * extension helpers used around them. Message types carry module startup status, notification
 * events with their strategy data, results, shelving requests, alarm identity and
 * value/time/quality readings. Report types nest a GenericResult, indexed items and attachments.
 * NotificationEvent and StrategyInfo make deep copies field by field, while Report round-trips
 * through DataContractSerializer and so depends on every KnownType listed. The extensions format
 * exception chains, add or subtract integers by clamping at the Int32 bounds instead of wrapping,
 * and open, close or abort a ServiceHost according to its CommunicationState.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Helpers;

#if WCF_ERA_COPIES // older copies of the message types; the 010 copies are built
namespace TELTATRA.BusinessCore.MessageData {

    /// <summary>
    /// Snapshot of one module's startup state, built from a ModuleInformation. Most setters are
    /// private, so the constructor or deserialization fixes the values; only ModuleGroupType stays
    /// writable afterwards.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ModuleStatus {

        [DataMember]
        public string Type { get; private set; }

        [DataMember]
        public ModuleGroupType ModuleGroupType { get; set; }

        [DataMember]
        public StartupStatus Status { get; private set; }

        [DataMember]
        public string Details { get; private set; }

        [DataMember]
        public bool IsUnrecoverable { get; private set; }

        [DataMember]
        public DateTime LastUpdateTime { get; private set; }

        [DataMember]
        public string FriendlyName { get; private set; }

        public ModuleStatus(ModuleInformation module, StartupStatus status = StartupStatus.Uncertain, string? details = null, bool isUnrecoverable = false) {
            Type = module.Type;
            FriendlyName = module.FriendlyName;
            ModuleGroupType = module.ModuleGroupType;
            Status = status;
            Details = details;
            IsUnrecoverable = isUnrecoverable;
            // An Uncertain status leaves LastUpdateTime at default, which equals
            // DateTime.MinValue, so ToString omits the " at" part. Any other status stamps the
            // local time.
            LastUpdateTime = (status == StartupStatus.Uncertain) ? default : DateTime.Now;
        }

        public override string ToString() {
            // Optional parts are appended only when meaningful: Type "A", Status Uncertain and no
            // details give just "Module A, Status Uncertain", with no time, flag or details.
            return $"Module {Type}, Status {Status}" +
                (LastUpdateTime > DateTime.MinValue ? $" at {LastUpdateTime}" : string.Empty) +
                (IsUnrecoverable ? $", IsUnrecoverable {IsUnrecoverable}" : string.Empty) +
                (!string.IsNullOrWhiteSpace(Details) ? $", Details {Details}" : string.Empty);
        }
    }

    /// <summary>
    /// KnownType lets the serializer accept the nested AlarmEvent and StrategyInfo contracts when
    /// this event crosses a service boundary.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    [KnownType(typeof(AlarmEvent))]
    [KnownType(typeof(StrategyInfo))]
    public class NotificationEvent : ICloneable {

        [DataMember(Order = 1)]
        public Guid Id { get; set; }

        [DataMember(Order = 2)]
        public AlarmEvent AlarmEvent { get; set; }

        [DataMember(Order = 3)]
        public StrategyInfo StrategyInfo { get; set; }

        /// <summary>
        /// The parameterless constructor leaves Id as Guid.Empty and both nested references null.
        /// </summary>
        public NotificationEvent() { }

        public NotificationEvent(AlarmEvent alarmEvent, StrategyInfo strategyInfo) {
            // Each constructed event gets a fresh Guid. Clone keeps the same Id, so a copy still
            // identifies the same event.
            Id = Guid.NewGuid();
            AlarmEvent = alarmEvent;
            StrategyInfo = strategyInfo;
        }

        public object Clone() {
            // MemberwiseClone copies Id and the references, and the next two lines replace those
            // references with clones, so changes to the copy's nested objects don't reach the
            // source. Both nested objects must be non-null here, since each is dereferenced.
            NotificationEvent result = MemberwiseClone() as NotificationEvent;
            result.AlarmEvent = (AlarmEvent.Clone() as AlarmEvent);
            result.StrategyInfo = (StrategyInfo.Clone() as StrategyInfo);
            return result;
        }
    }

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class NotificationResult {

        [DataMember(Order = 1)]
        public NotificationOutcome Outcome { get; set; }

        /// <summary>
        /// EmitDefaultValue false drops Details from the serialized message when it is null.
        /// </summary>
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string Details { get; set; }

        public NotificationResult() { }

        public NotificationResult(NotificationOutcome outcome, string details) {
            Outcome = outcome;
            Details = details;
        }

        public NotificationResult(GenericResult genericResult) {
            // Only Succeeded decides the outcome. Error is copied into Details in both branches,
            // so a successful result may still carry text.
            if (genericResult.Succeeded) {
                Outcome = NotificationOutcome.Successful;
            } else {
                Outcome = NotificationOutcome.Failed;
            }
            Details = genericResult.Error;
        }
    }

    /// <summary>
    /// This type has no parameterless constructor. DataContractSerializer doesn't need one, because
    /// it creates instances without running constructors.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ServiceInformation {

        [DataMember]
        public string Contract { get; set; }

        [DataMember]
        public Uri Location { get; set; }

        /// <summary>
        /// Location defaults to null when only the contract name is known.
        /// </summary>
        public ServiceInformation(string contract, Uri location = null) {
            Contract = contract;
            Location = location;
        }
    }

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ShelveGroupRequestData {

        [DataMember]
        public string Group { get; set; }

        [DataMember]
        public string Actor { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public DateTime Expiration { get; set; }

        public ShelveGroupRequestData() { }
    }

    /// <summary>
    /// Adds an expiry time to the fields inherited from AckRequestData.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ShelveRequestData : AckRequestData {

        [DataMember]
        public DateTime Expiration { get; set; }

        public ShelveRequestData() { }
    }

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class StateFlags {

        [DataMember(Order = 1)]
        public bool IsAcked { get; set; }

        [DataMember(Order = 2)]
        public bool IsActive { get; set; }

        [DataMember(Order = 3)]
        public bool IsSuppressed { get; set; }

        /// <summary>
        /// Compares all three flags. This is an overload, not an override of object.Equals, so it
        /// is chosen only when the argument is typed StateFlags; other must be non-null.
        /// </summary>
        public bool Equals(StateFlags other) {

            return IsAcked == other.IsAcked 
                && IsActive == other.IsActive 
                && IsSuppressed == other.IsSuppressed;
        }
    }

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class StrategyInfo : ICloneable {

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string StrategyName { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string TacticName { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string BlockIdentifier { get; set; }

        [DataMember(Order = 4)]
        public bool IsScheduleIgnored { get; set; }

        /// <summary>
        /// string.Copy produces separate string instances for the copy. IsScheduleIgnored is a
        /// value type, so MemberwiseClone has already copied it.
        /// </summary>
        public object Clone() {
            var cloned = MemberwiseClone() as StrategyInfo;
            cloned.StrategyName = StrategyName == null ? null : string.Copy(StrategyName);
            cloned.TacticName = TacticName == null ? null : string.Copy(TacticName);
            cloned.BlockIdentifier = BlockIdentifier == null ? null : string.Copy(BlockIdentifier);
            return cloned;
        }
    }

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class UniqueAlarmId {

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string AlarmLifetimeId { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string? SubSystem { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string? SourceType { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string? LinkName { get; set; }

        /// <summary>
        /// Concatenates the four fields, with nulls contributing empty text, so values that are
        /// equal under Equals always give the same hash. Different splits such as "ab"+"c" and
        /// "a"+"bc" produce the same hash, but Equals still tells them apart.
        /// </summary>
        public override int GetHashCode() {
            return (AlarmLifetimeId + SourceType + SubSystem + LinkName).GetHashCode();
        }

        public override bool Equals(object obj) {
            // Anything that is not a UniqueAlarmId, including null, is unequal. Fields are
            // compared with string equality, so a null field and an empty one differ.
            if (obj is UniqueAlarmId) {
                var other = obj as UniqueAlarmId;
                return AlarmLifetimeId == other.AlarmLifetimeId
                    && SubSystem == other.SubSystem
                    && SourceType == other.SourceType
                    && LinkName == other.LinkName;
            }
            return false;
        }

    }

    /// <summary>
    /// Value, Timestamp, Quality (VTQ) triplet of a given property.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class VTQ {

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string Value { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string ValueType { get; set; }

        [DataMember(Order = 3)]
        public DateTime EventTime { get; set; }

        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string Quality { get; set; }

        public VTQ() { }

        public VTQ(string value, string valueType, DateTime eventTime, string quality) {
            Value = value;
            ValueType = valueType;
            EventTime = eventTime;
            Quality = quality;
        }

        /// <summary>
        /// Stores the value as text together with its runtime type name: 42 gives Value "42" and
        /// ValueType "Int32". ToString uses the current culture, so the double 3.5 may become
        /// "3,5".
        /// </summary>
        public VTQ(object value, DateTime eventTime, string quality) {
            if (value != null) {
                Value = value.ToString();
                ValueType = value.GetType().Name;
            } else {
                // A null value is recorded as empty text with the marker type "NULL", which keeps
                // Value non-null.
                Value = string.Empty;
                ValueType = "NULL";
            }
            EventTime = eventTime;
            Quality = quality;
        }
    }
}

namespace TELTATRA.BusinessCore.MessageData.Reporting {

    /// <summary>
    /// The KnownType entries let the nested contracts be serialized inside this item and its base
    /// Item.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    [KnownType(typeof(AlarmEntityInfo))]
    [KnownType(typeof(LabelInfo))]
    [KnownType(typeof(ConditionInfo))]
    [KnownType(typeof(StateFlags))]
    [KnownType(typeof(VTQ))]
    public class AlarmItem : Item {

        [DataMember(Order = 4)]
        public string EngineeringUnits { get; set; }

        [DataMember(Order = 5)]
        [System.ComponentModel.DefaultValue(null)]
        public VTQ Vtq { get; set; }

        [DataMember(Order = 6)]
        [System.ComponentModel.DefaultValue(null)]
        public AlarmEntityInfo ItemInfo { get; set; }

        /// <summary>
        /// DataContractSerializer can still use the private setter. With EmitDefaultValue false, a
        /// null collection is omitted, while an empty one is written.
        /// </summary>
        [DataMember(Order = 7, EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public Collection<LabelInfo> Labels { get; private set; }

        [DataMember(Order = 8)]
        [System.ComponentModel.DefaultValue(null)]
        public ConditionInfo ConditionInfo { get; set; }

        [DataMember(Order = 9)]
        [System.ComponentModel.DefaultValue(null)]
        public StateFlags State { get; set; }

        [DataMember(Order = 10)]
        public string Actor { get; set; }

        [DataMember(Order = 11)]
        public string Comment { get; set; }

        /// <summary>
        /// Gives every nested object a non-null empty instance. Deserialization skips constructors,
        /// so members missing from incoming data stay null.
        /// </summary>
        public AlarmItem() {
            ItemInfo = new AlarmEntityInfo();
            ConditionInfo = new ConditionInfo();
            Vtq = new VTQ();
            State = new StateFlags();
            Labels = new Collection<LabelInfo>();
        }
    }

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    [KnownType(typeof(AlarmEntityInfo))]
    [KnownType(typeof(LabelInfo))]
    [KnownType(typeof(VTQ))]
    public class DataItem : Item {

        [DataMember(Order = 4)]
        public string EngineeringUnits { get; set; }

        [DataMember(Order = 5)]
        [System.ComponentModel.DefaultValue(null)]
        public VTQ Vtq { get; set; }

        [DataMember(Order = 6)]
        [System.ComponentModel.DefaultValue(null)]
        public AlarmEntityInfo ItemInfo { get; set; }

        [DataMember(Order = 7, EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public Collection<LabelInfo> Labels { get; private set; }

        /// <summary>
        /// As in AlarmItem, these defaults apply only to objects built in code, not to deserialized
        /// ones.
        /// </summary>
        public DataItem() {
            ItemInfo = new AlarmEntityInfo();
            Vtq = new VTQ();
            Labels = new Collection<LabelInfo>();
        }
    }

    /// <summary>
    /// Base of the report entries. Its members, Order 1 to 3, are written before the derived ones,
    /// which start at 4.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    [KnownType(typeof(GenericResult))]
    public class Item {

        [DataMember(Order = 1)]
        public GenericResult GenericResult { get; set; }

        [DataMember(Order = 2)]
        public string Type { get; set; }

        [DataMember(Order = 3)]
        public int Index { get; set; }

        public Item() {
            GenericResult = new GenericResult();
        }
    }

    /// <summary>
    /// KnownType for DataItem and AlarmItem lets Items hold derived entries and keeps their
    /// concrete type through serialization and Clone.
    /// </summary>
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    [KnownType(typeof(GenericResult))]
    [KnownType(typeof(AttachmentInfo))]
    [KnownType(typeof(Item))]
    [KnownType(typeof(DataItem))]
    [KnownType(typeof(AlarmItem))]
    public class Report : ICloneable {

        [DataMember(Order = 1)]
        public GenericResult GenericResult { get; set; }

        [DataMember(Order = 2)]
        public string Name { get; set; }

        [DataMember(Order = 3)]
        public int Number { get; set; }

        [DataMember(Order = 4)]
        public string Description { get; set; }

        /// <summary>
        /// Items and Attachments share Order 6, so the serializer writes them in alphabetical
        /// order, Attachments first.
        /// </summary>
        [DataMember(Order = 6, EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public Collection<Item> Items { get; private set; }

        [DataMember(Order = 6, EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public Collection<AttachmentInfo> Attachments { get; private set; }

        public Report() {
            GenericResult = new GenericResult();
            Attachments = new Collection<AttachmentInfo>();
            Items = new Collection<Item>();
        }

        //
        // Deep copy
        //
        public object Clone() {
            using MemoryStream ms = new();
            // Deep copy by round trip: the whole object graph is written to memory and read back,
            // so the copy shares no references with this report. Any type in the graph that the
            // KnownType lists don't cover makes WriteObject throw.
            var serializer = new DataContractSerializer(typeof(Report));
            serializer.WriteObject(ms, this);
            // Rewinding is needed because WriteObject leaves the position at the end, where
            // ReadObject would find nothing.
            ms.Seek(0, SeekOrigin.Begin);
            return (Report)serializer.ReadObject(ms);
        }
    }

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData.Reporting")]
    public class ReportItemKey {

        [DataMember(Order = 1)]
        public int Index { get; set; }

        [DataMember(Order = 2)]
        public string Type { get; set; }

        [DataMember(Order = 3)]
        public Guid Id { get; set; }
    }
}
#endif

namespace TELTATRA.BusinessCore.Extensions {

    public static class ExceptionExtensions {

        /// <summary>
        /// Formats details about the exception for debug purposes.
        /// </summary>
        public static string ToDebugString(this Exception ex) {

            // This check also ends the recursion below: a null InnerException yields "null",
            // because an extension method can be called on a null reference.
            if (ex == null) {
                return "null";
            }

            try {
                // Each level recursively formats its inner exception and inserts the marker after
                // every newline of that nested text, so deeper exceptions appear progressively
                // further shifted.
                return $"Exception Message: {ex.Message}{Environment.NewLine}Stack Trace: {ex.StackTrace}{Environment.NewLine}Inner Exception: {ex.InnerException.ToDebugString().Replace(Environment.NewLine, Environment.NewLine + "\t")}";
            } catch {
                // If building the full text throws, only the message is returned.
                return ex.Message;
            }
        }
    }

    public static class IntExtensions {
        /// <summary>
        /// Relies on unchecked int addition wrapping around, which is the C# default when overflow
        /// checking is off.
        /// </summary>
        public static int SafeIncrement(this int val, int increment = 1) {

            if (increment == 0) { return val; }

            int increased = val + increment;

            if (increment > 0) {
                // A positive step that wraps makes the sum no larger than val: MaxValue-1 plus 5
                // wraps to a negative number, so MaxValue is returned.
                if (increased <= val) {
                    return Int32.MaxValue;                         //If we overflow, return maxvalue
                } else {
                    return increased;
                }
            } else {
                // A negative step that wraps makes the sum no smaller than val: MinValue+1 plus -5
                // wraps to a large positive number, so MinValue is returned.
                if (increased >= val)
                    return Int32.MinValue;                         //If we overflow, return min value
                else {
                    return increased;
                }
            }
        }

        public static int SafeDecrement(this int val, int decrement = 1) {
            // Only Int32.MinValue reaches this branch, and its negation overflows back to itself.
            // So the step of 2^31 is added as MaxValue and then 1: -5 becomes 2147483642 and then
            // 2147483643, and any val of 0 or more clamps at MaxValue.
            if (decrement <= Int32.MinValue) {
                return val.SafeIncrement(Int32.MaxValue).SafeIncrement();
            } else {
                return val.SafeIncrement(-decrement);
            }
        }
    }

    public static class ServiceHostExtensions {

        public static void StartService(this System.ServiceModel.ServiceHost service) {
            if (service == null) {
                return;
            }

            try {
                // Opens only a host that is still in the Created state; hosts in any other state
                // are left as they are.
                if (service.State == System.ServiceModel.CommunicationState.Created) {
                    service.Open();
                }
            } catch (Exception ex) {
                // Failures are logged through Logger and rethrown to the caller.
                Logger.LogException(ex, Logger.Operational, Logger.Background);
                throw;
            }
        }

        public static void StopService(this System.ServiceModel.ServiceHost service) {
            if (service == null) {
                return;
            }

            try {
                // Opening or Opened hosts are closed gracefully. A Faulted host is aborted,
                // because WCF throws when a faulted communication object is closed. Created,
                // Closing and Closed hosts are left alone.
                switch (service.State) {
                    case System.ServiceModel.CommunicationState.Opening:
                    case System.ServiceModel.CommunicationState.Opened:
                        service.Close();
                        break;
                    case System.ServiceModel.CommunicationState.Faulted:
                        service.Abort();
                        break;
                }
            } catch (Exception ex) {
                // Unlike in StartService, failures here are logged and swallowed, so callers never
                // see a stop error.
                Logger.LogException(ex, Logger.Operational, Logger.Background);
            }
        }
        /// <summary>
        /// Because StopService never throws, StartService always runs afterwards and its errors
        /// reach the caller. A null host is ignored by both.
        /// </summary>
        public static void RestartService(this System.ServiceModel.ServiceHost service) {
            service.StopService();
            service.StartService();
        }
    }
}
