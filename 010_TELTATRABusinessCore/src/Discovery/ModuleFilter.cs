/*
 * Carries the criteria a module search is filtered by: system, type and peer group strings, a
 * group type, and modules to exclude. Omitted constructor arguments become empty strings, and
 * Excluded starts as an empty list.
 */
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.MessageData;
using System.Collections.Generic;

namespace TELTATRA.BusinessCore.Discovery
{
    public class ModuleFilter
    {
        public string? Type { get; set; }
        public string? PeerGroup { get; set; }
        public string? System { get; set; }
        public ModuleGroupType ModuleGroupType { get; set; }
        public List<ModuleInformation> Excluded { get; set; }

        public ModuleFilter(string? system = "", string? type = "", string? peerGroup = "")
        {
            Type = type;
            PeerGroup = peerGroup;
            System = system;
            Excluded = new List<ModuleInformation>();
        }
    }
}
