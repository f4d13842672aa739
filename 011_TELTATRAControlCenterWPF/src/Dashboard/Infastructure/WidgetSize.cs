namespace TELTATRA.ControlCenter.WPF.Dashboard.Infastructure
{
    /// <summary>
    /// A widget's tile size in dashboard cells, rows by columns.
    /// </summary>
    public enum WidgetSize
    {
        OneByOne,
        OneByThree,
        TwoByOne
    }
}
