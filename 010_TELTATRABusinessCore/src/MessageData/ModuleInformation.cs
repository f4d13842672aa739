/*
 * Describes a running module, its identity (system, peer group, type), version, host machine, port
 * and offered services, as a CSLA object that also serializes as a data contract. Every property
 * lives in the CSLA field manager through the registered PropertyInfo objects and is accessed with
 * ReadProperty and LoadProperty. Equality, hashing and UniqueKey use only system, peer group and
 * type, while IsSearchMatch treats empty fields of the other side as wildcards. Port is guarded by
 * a lock and raises PortChanged only when its value really changes.
 */
using System;

using Csla;
using Csla.Core;
using TELTATRA.BusinessCore.BusinessObjects;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Enumerations;
using System.Runtime.Serialization;
using TELTATRA.ContractsCore.EventArguments;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    [Serializable]
    public class ModuleInformation : CslaDto<ModuleInformation>
    {
        /// <summary>
        /// Registered under the public property's name; the accessors below read and load values
        /// only through these.
        /// </summary>
        public static PropertyInfo<string> TypeProperty { get; } = RegisterProperty<string>(nameof(Type));

        public static PropertyInfo<string> PeerGroupProperty { get; } = RegisterProperty<string>(nameof(PeerGroup));

        public static PropertyInfo<string> SystemProperty { get; } = RegisterProperty<string>(nameof(System));

        public static PropertyInfo<string> VersionProperty { get; } = RegisterProperty<string>(nameof(Version));

        public static PropertyInfo<ModuleGroupType> ModuleGroupTypeProperty { get; } =
            RegisterProperty<ModuleGroupType>(nameof(ModuleGroupType));

        public static PropertyInfo<string> FriendlyNameProperty { get; } =
            RegisterProperty<string>(nameof(FriendlyName));

        public static PropertyInfo<string> MachineNameProperty { get; } = RegisterProperty<string>(nameof(MachineName));

        public static PropertyInfo<int?> PortProperty { get; } = RegisterProperty<int?>(nameof(Port));

        public static PropertyInfo<MobileList<string>> ServicesProperty { get; } =
            RegisterProperty<MobileList<string>>(nameof(Services));

        public static PropertyInfo<string> ModuleNamespaceProperty { get; } =
			RegisterProperty<string>(nameof(ModuleNamespace));
		
        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string Type
        {
            get => ReadProperty(TypeProperty);
            set => LoadProperty(TypeProperty, value);
        }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string PeerGroup
        {
            get => ReadProperty(PeerGroupProperty);
            set => LoadProperty(PeerGroupProperty, value);
        }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string System
        {
            get => ReadProperty(SystemProperty);
            set => LoadProperty(SystemProperty, value);
        }

        /// <summary>
        /// Kept as a string: the setter saves value.ToString(), e.g. 2.1.0 becomes "2.1.0", and the
        /// getter parses it into a new Version on each read.
        /// </summary>
        [DataMember(Order = 4, EmitDefaultValue = false)]
        public Version Version
        {
            get
            {
                var version = ReadProperty(VersionProperty);
                return string.IsNullOrEmpty(version) ? null : new Version(version);
            }
            set => LoadProperty(VersionProperty, value.ToString());
        }

        [DataMember(Order = 5, EmitDefaultValue = false)]
        public ModuleGroupType ModuleGroupType
        {
            get => ReadProperty(ModuleGroupTypeProperty);
            set => LoadProperty(ModuleGroupTypeProperty, value);
        }

        /// <summary>
        /// Subscribers are kept out of serialization and CSLA undo, so a copy made by either has no
        /// PortChanged handlers.
        /// </summary>
        [NotUndoable]
        [NonSerialized]
        [IgnoreDataMember]
        private EventHandler<PortEventArgs> _portChanged;

        [DataMember(Order = 6, EmitDefaultValue = false)]
        public string FriendlyName
        {
            get => ReadProperty(FriendlyNameProperty);
            set => LoadProperty(FriendlyNameProperty, value);
        }

        [DataMember(Order = 7)]
        public string MachineName
        {
            get => ReadProperty(MachineNameProperty);
            set => LoadProperty(MachineNameProperty, value);
        }

        /// <summary>
        /// The setter compares and stores inside _portLock but raises PortChanged after leaving it,
        /// so handlers run without holding the lock. Setting the current value again, e.g. 5000 to
        /// 5000, returns early and raises nothing.
        /// </summary>
        [DataMember(Order = 8)]
        public int? Port
        {
            get
            {
                lock (_portLock)
                {
                    return ReadProperty(PortProperty);
                }
            }
            set
            {
                int? oldPort;
                lock (_portLock)
                {
                    oldPort = Port;

                    if (oldPort == value)
                    {
                        return;
                    }

                    LoadProperty(PortProperty, value);
                }

                OnPortChanged(oldPort, value);
            }
        }

        [DataMember(Order = 9)]
        public MobileList<string> Services
        {
            get => ReadProperty(ServicesProperty);
            set => LoadProperty(ServicesProperty, value);
        }

		[DataMember(Order = 10)]
		public string ModuleNamespace
		{
			get => ReadProperty(ModuleNamespaceProperty);
			set => LoadProperty(ModuleNamespaceProperty, value);
		}

		public event EventHandler<PortEventArgs> PortChanged
        {
            add => _portChanged += value;
            remove => _portChanged -= value;
        }
        
        /// <summary>
        /// Joins machine name and port, e.g. "srv1:5000"; with no port known it ends in a bare
        /// colon, "srv1:".
        /// </summary>
        [IgnoreDataMember]
        public string Host => $"{MachineName}:{Port}";

        /// <summary>
        /// Uses the same three fields Equals compares, in system, peer group, type order, e.g.
        /// "Default|Default|Alarm".
        /// </summary>
        [IgnoreDataMember]
        public string UniqueKey => System + "|" + PeerGroup + "|" + Type;

        [IgnoreDataMember]
        public bool IsPortUnknown => !Port.HasValue;
        
        private object _portLock = new object();

        [OnDeserializing]
        private void InitializePortLock(StreamingContext context)
        {
            _portLock = new object();
        }

        /// <summary>
        /// Only creates an empty Services list; everything else keeps its default, so Port is null
        /// and IsPortUnknown is true.
        /// </summary>
        public ModuleInformation()
        {
            Services = new MobileList<string>();
        }

        /// <summary>
        /// The parameter order is system, type, peer group, unlike ModuleInfo. Version becomes 0.0
        /// and MachineName empty while Port stays unknown; a call with no arguments binds to the
        /// parameterless constructor instead.
        /// </summary>
        public ModuleInformation(string system = "", string type = "", string peerGroup = "", string friendlyName = "")
            : this()
        {
            Type = type;
            PeerGroup = peerGroup;
            System = system;
            FriendlyName = friendlyName;
            Version = new Version();
            MachineName = string.Empty;
        }

        /// <summary>
        /// Hashes exactly the fields Equals compares, so equal modules hash alike; unchecked lets
        /// the multiply by 397 wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Type != null ? Type.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (PeerGroup != null ? PeerGroup.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (System != null ? System.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Requires the exact same runtime type, so a derived instance never equals a base
        /// instance, then compares the identity fields ordinally.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return obj.GetType() == GetType() && Equals((ModuleInformation)obj);
        }

        /// <summary>
        /// A null filter matches every module. Otherwise a filter field that is null or empty
        /// matches anything and a set field must equal this module's exactly, case included: a
        /// module Plant/A/Alarm matches filter Plant/null/"" but not plant/null/"".
        /// </summary>
        public bool IsSearchMatch(ModuleFilter other)
        {
           return other == null ||
                   
                   MatchesOrIsUnset(System, other.System) &&

                   MatchesOrIsUnset(PeerGroup, other.PeerGroup) &&

                   MatchesOrIsUnset(Type, other.Type);

            
        }

        /// <summary>
        /// Same wildcard rule with another module as the pattern, so ModuleInformation("Plant")
        /// matches every module in system Plant. Only the pattern's empty fields are wildcards, so
        /// the match is not symmetric.
        /// </summary>
        public bool IsSearchMatch(ModuleInformation other)
        {
            return other == null ||

                   MatchesOrIsUnset(System, other.System) &&

                   MatchesOrIsUnset(PeerGroup, other.PeerGroup) &&

                   MatchesOrIsUnset(Type, other.Type);

        }

        protected bool Equals(ModuleInformation other)
        {
            return string.Equals(Type, other?.Type, StringComparison.Ordinal)
                   && string.Equals(PeerGroup, other.PeerGroup, StringComparison.Ordinal)
                   && string.Equals(System, other.System, StringComparison.Ordinal);
        }

        private static bool MatchesOrIsUnset(string myString, string otherProperty)
        {
            return string.Equals(myString, otherProperty) || string.IsNullOrEmpty(otherProperty);
        }
        
        /// <summary>
        /// Handlers receive this module with the old and new port, on the thread that set Port.
        /// </summary>
        protected virtual void OnPortChanged(int? oldPort, int? newPort)
        {
            _portChanged?.Invoke(this, new PortEventArgs(this, oldPort, newPort));
        }
    }
}
