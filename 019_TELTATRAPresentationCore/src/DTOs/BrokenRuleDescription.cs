using Csla.Rules;

namespace TELTATRA.PresentationCore.DTOs
{
    /// <summary>
    /// What the UI shows of a broken rule.
    /// </summary>
    public class BrokenRuleDescription
    {
        public BrokenRuleDescription(BrokenRule brokenRule)
        {
            Description = brokenRule.Description;
            Severity = brokenRule.Severity;
        }

        public string Description { get; }

        public RuleSeverity Severity { get; }
    }
}
