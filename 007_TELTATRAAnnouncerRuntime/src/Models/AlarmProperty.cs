using TELTATRA.Announcer.Runtime.Managers;

namespace TELTATRA.Announcer.Runtime.Models
{
    public class AlarmProperty
    {
        public string Placeholder { get; set; }
        public string Name { get; set; }
        public string PropertyName { get; set; }
    }
}
