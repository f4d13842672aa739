using System;
using System.Collections.Generic;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    /// <summary>
    /// A hot-backup pair and the time ranges (start, end, primary active) built from both log
    /// databases.
    /// </summary>
    public class PairedSystemDetails
    {
        public ConfigurationItemEdit PrimarySystem { get; set; }

        public ConfigurationItemEdit Secondary { get; set; }

        public List<(DateTime, DateTime, bool)> TimeRanges { get; set; } = new List<(DateTime, DateTime, bool)>();
    }
}
