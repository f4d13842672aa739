/*
 * Reports a module's health for DataContract transport: when it was last updated, free-text
 * details, an error code, and a value kept as a string.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.Health
{
    [DataContract]
    public class ModuleHealthStatus
    {
        [DataMember(Order = 1)]
        public DateTime LastUpdateTime { get; set; }

        [DataMember(Order = 2)]
        public string Details { get; set; }

        [DataMember(Order = 3)]
        public ErrorCode ErrorCode { get; set; }

        [DataMember(Order = 4)]
        public string Value { get; set; }
    }
}
