namespace TELTATRA.OperatorWorkspace.Models
{
    public class Error
    {
        public string Description { get; set; }
    }
}
