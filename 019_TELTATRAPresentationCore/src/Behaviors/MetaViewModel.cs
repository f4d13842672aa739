namespace TELTATRA.PresentationCore.Behaviors
{
    /// <summary>
    /// The help text of a property, shown in its label's tooltip.
    /// </summary>
    public class MetaViewModel
    {
        public string TooltipText { get; set; }
    }
}
