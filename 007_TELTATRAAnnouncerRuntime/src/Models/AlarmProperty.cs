/*
 * Pairs a placeholder token with a display name and the property it maps to.
 */
using TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Models
{
    public class AlarmProperty
    {
        public string Placeholder { get; set; }
        public string Name { get; set; }
        public string PropertyName { get; set; }
    }
}
