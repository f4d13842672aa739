/*
 * Serializable snapshot of a list of ModuleInformation entries together with a timestamp.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.MessageData;

#endregion

namespace TELTATRA.ContractsCore.DTOs
{
    [DataContract]
    public class ModuleInformationCache
    {
        private List<ModuleInformation> _cache;
        
        [DataMember(Order = 1)]
        public List<ModuleInformation> Cache
        {
            // Creates an empty list on the first read after the field is null, so Cache never
            // returns null, even after a null assignment or deserialization that leaves it unset.
            get
            {
                return _cache ??= new List<ModuleInformation>();
            }

            set => _cache = value;
        }

        [DataMember(Order = 2)]
        public DateTime Timestamp { get; set; }
    }
}
