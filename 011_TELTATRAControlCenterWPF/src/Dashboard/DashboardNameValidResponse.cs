/*
 * Holds the result of a dashboard name check: whether the name is valid, plus an optional reason
 * that is null unless one is given.
 */
namespace TELTATRA.ControlCenter.WPF.Dashboard
{
    public class DashboardNameValidResponse
    {
        public string InvalidReason { get; }

        public bool Valid { get; }

        public DashboardNameValidResponse(bool valid, string invalidReason = null)
        {
            Valid = valid;
            InvalidReason = invalidReason;
        }
    }
}
