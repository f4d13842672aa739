namespace TELTATRA.ControlCenter.WPF.Enums
{
    /// <summary>
    /// When the Control Center window pops up for an alarm.
    /// </summary>
    public enum PopUpOnAlarmMode
    {
        None,
        AnyChange,
        NewUnacked
    }
}
