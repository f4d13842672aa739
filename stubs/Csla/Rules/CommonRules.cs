// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The common rules the business rules derive from: CommonBusinessRule, Required and RegExMatch.
using System;
using System.Text.RegularExpressions;
using Csla.Core;

namespace Csla.Rules.CommonRules
{
    /// <summary>A property rule with a severity and a message (text or delegate).</summary>
    public abstract class CommonBusinessRule : PropertyRule
    {
        protected CommonBusinessRule() { }

        protected CommonBusinessRule(IPropertyInfo primaryProperty) : base(primaryProperty) { }

        public RuleSeverity Severity { get; set; } = RuleSeverity.Error;

        public string MessageText { get; set; }

        public Func<string> MessageDelegate { get; set; }

        protected virtual string GetMessage() => MessageDelegate?.Invoke() ?? MessageText;

        /// <summary>Adds a failed result with the message, "{0}" standing for the primary property's friendly name.</summary>
        private protected void AddBrokenResult(IRuleContext context)
        {
            var message = string.Format(GetMessage(), PrimaryProperty.FriendlyName);
            context.Results.Add(new RuleResult(RuleName, PrimaryProperty, message) { Severity = Severity });
        }
    }

    /// <summary>Fails when the value is null or blank.</summary>
    public class Required : CommonBusinessRule
    {
        public Required(IPropertyInfo primaryProperty) : base(primaryProperty)
        {
            InputProperties.Add(primaryProperty);
        }

        public Required(IPropertyInfo primaryProperty, string message) : this(primaryProperty)
        {
            MessageText = message;
        }

        public Required(IPropertyInfo primaryProperty, Func<string> messageDelegate) : this(primaryProperty)
        {
            MessageDelegate = messageDelegate;
        }

        protected override void Execute(IRuleContext context)
        {
            var value = context.InputPropertyValues[PrimaryProperty];
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                AddBrokenResult(context);
        }

        protected override string GetMessage() => base.GetMessage() ?? "{0} required";
    }

    /// <summary>Fails when the text of the value does not match the regular expression.</summary>
    public class RegExMatch : CommonBusinessRule
    {
        public RegExMatch(IPropertyInfo primaryProperty, string expression) : base(primaryProperty)
        {
            Expression = expression;
            InputProperties.Add(primaryProperty);
        }

        public RegExMatch(IPropertyInfo primaryProperty, string expression, string message) : this(primaryProperty, expression)
        {
            MessageText = message;
        }

        public RegExMatch(IPropertyInfo primaryProperty, string expression, Func<string> messageDelegate) : this(primaryProperty, expression)
        {
            MessageDelegate = messageDelegate;
        }

        public string Expression { get; }

        protected override void Execute(IRuleContext context)
        {
            var value = context.InputPropertyValues[PrimaryProperty];
            if (!Regex.IsMatch(value?.ToString() ?? string.Empty, Expression))
                AddBrokenResult(context);
        }

        protected override string GetMessage() => base.GetMessage() ?? "{0} does not match regular expression";
    }
}
