namespace TELTATRA.ControlCenter.WPF.Dashboard.Infastructure
{
    /// <summary>
    /// The State values of the log database's AlarmStates rows the widgets look for. Chattering is
    /// a strategy going 1, 3, 1 (active, inactive, active) or 3, 1, 3.
    /// </summary>
    public enum AlarmStates
    {
        Active = 1,
        Urgent = 2,
        Inactive = 3,
        Lated = 4,
        Flood = 5
    }

    /// <summary>
    /// The state in which an alarm is clearing; a strategy with any other state still stands.
    /// </summary>
    public enum AlarmStateType
    {
        Clearing = AlarmStates.Inactive
    }
}
