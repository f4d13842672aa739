namespace TELTATRA.ControlCenter.WPF.DataRepository.Models
{
    /// <summary>
    /// The format XLReporter renders a report in; its name is the type sent with the request.
    /// </summary>
    public enum XlReportFormatType
    {
        Pdf,
        Html
    }
}
