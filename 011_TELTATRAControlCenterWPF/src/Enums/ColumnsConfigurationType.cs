namespace TELTATRA.ControlCenter.WPF.Enums
{
    /// <summary>
    /// Where a monitor column layout comes from: the built-in default or one the user saved.
    /// </summary>
    public enum ColumnsConfigurationType
    {
        Default,
        CustomView
    }
}
