/*
 * Reports a module's startup status and health, copying type, friendly name and group type from a
 * ModuleInformation. ToString builds a one-line summary that leaves out whatever is unset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Health;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class ModuleStatus
    {
        [DataMember(Order = 1)]
        public string Type { get; set; }

        [DataMember(Order = 2)]
        public ModuleGroupType ModuleGroupType { get; set; }

        [DataMember(Order = 3)]
        public StartupStatus Status { get; set; }

        [DataMember(Order = 4)]
        public string Details { get; set; }

        [DataMember(Order = 5)]
        public bool IsUnrecoverable { get; set; }

        [DataMember(Order = 6)]
        public DateTime LastUpdateTime { get; set; }

        [DataMember(Order = 7)]
        public string FriendlyName { get; set; }

        [DataMember(Order=8)]
        public List<ModuleHealthStatus> ModuleHealthStatuses { get; set; }

        public ModuleStatus()
        {
        }

        /// <summary>
        /// LastUpdateTime stays DateTime.MinValue while status is Uncertain, marking that no real
        /// update happened; any other status stamps the local current time. The health list starts
        /// empty.
        /// </summary>
        public ModuleStatus(ModuleInformation module, StartupStatus status = StartupStatus.Uncertain,
            string details = null, bool isUnrecoverable = false)
        {
            Type = module.Type;
            FriendlyName = module.FriendlyName;
            ModuleGroupType = module.ModuleGroupType;
            Status = status;
            Details = details;
            IsUnrecoverable = isUnrecoverable;
            LastUpdateTime = status == StartupStatus.Uncertain ? default(DateTime) : DateTime.Now;
            ModuleHealthStatuses = new List<ModuleHealthStatus>();
        }

        /// <summary>
        /// Chains to the first constructor with default details, then replaces the empty health
        /// list with the one given, which may be null.
        /// </summary>
        public ModuleStatus(ModuleInformation module, StartupStatus status, List<ModuleHealthStatus> moduleHealthStatuses)
            : this(module, status)
        {
            ModuleHealthStatuses = moduleHealthStatuses;
        }

        /// <summary>
        /// Time, unrecoverable flag and details are each appended only when set, e.g. an Uncertain
        /// status with details "no reply" gives "Module X, Status Uncertain, Details no reply".
        /// </summary>
        public override string ToString()
        {
            // Return information about the status of the module.
            return
                $"Module {Type}, Status {Status}" +
                (LastUpdateTime > DateTime.MinValue
                    ? $" at {LastUpdateTime}"
                    : string.Empty) +
                (IsUnrecoverable ? $", IsUnrecoverable {IsUnrecoverable}" : string.Empty) +
                (!string.IsNullOrWhiteSpace(Details) ? ", Details " + Details : string.Empty);
        }
    }
}
