/*
 * Holds three alarm tallies, split by active state and acknowledgement.
 */
namespace TELTATRA.ControlCenter.WPF.Monitor
{
    public class AlarmCounts
    {
        public int ActiveUnacked { get; set; }
        public int ActiveAcked { get; set; }
        public int InactiveUnacked { get; set; }
    }
}
