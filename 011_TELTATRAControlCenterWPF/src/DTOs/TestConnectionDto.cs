/*
 * Holds a navigation host name and port as two settable properties, with no logic.
 */
namespace TELTATRA.ControlCenter.WPF.DTOs
{
    public class TestConnectionDto
    {
        public string NavigationHost { get; set; }
        public int NavigationPort { get; set; }
    }
}
