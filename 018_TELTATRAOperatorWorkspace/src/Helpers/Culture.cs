namespace TELTATRA.OperatorWorkspace.Helpers
{
    public class Culture
    {
        public string CultureCode { get; set; }
    }
}
