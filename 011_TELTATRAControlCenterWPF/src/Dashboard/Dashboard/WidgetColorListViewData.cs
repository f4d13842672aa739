namespace TELTATRA.ControlCenter.WPF.Dashboard.Dashboard
{
    /// <summary>
    /// A colour a dashboard shows a system's widgets in.
    /// </summary>
    public class WidgetColorListViewData
    {
        public string SystemName { get; set; }

        public string Color { get; set; }
    }
}
