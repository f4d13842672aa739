/*
 * Extends the standard Required rule with a type-specific idea of an empty value: false for bool,
 * DateTime.MinValue, TimeSpan.Zero, a null or whitespace string, and a null or empty collection.
 * Any other property type falls back to the base rule's own check.
 */
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace TELTATRA.BusinessCore.BusinessRules;

public class RequiredEx : Required
{
    /// <summary>
    /// The branches test the declared property type, not the runtime value, and each one returns.
    /// The base check therefore runs only for types that match none of them. A required bool must
    /// be true to pass.
    /// </summary>
    protected override void Execute(IRuleContext context)
    {

        if (this.PrimaryProperty.Type == typeof(bool))
        {
            var o_val = (bool)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty];
            if(!o_val)
            {
                RuleFailed(context);
            }
            return;
        }

        if (this.PrimaryProperty.Type == typeof(DateTime))
        {
            var o_val = (DateTime)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty];
            // default(DateTime) equals DateTime.MinValue, so a date that was never set fails.
            if (o_val == DateTime.MinValue)
            {
                RuleFailed(context);
            }
            return;
        }

        if (this.PrimaryProperty.Type == typeof(TimeSpan))
        {
			var o_val = (TimeSpan)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty];
			if (o_val == TimeSpan.Zero)
			{
				RuleFailed(context);
			}
			return;
		}

        if (this.PrimaryProperty.Type == typeof(string))
        {
			var o_val = (string)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty];
			if (string.IsNullOrWhiteSpace(o_val))
			{
				RuleFailed(context);
			}
			return;
		}

        // The declared type must list the non-generic ICollection among its interfaces. List<T>
        // and arrays match, while HashSet<T> and a property declared as ICollection itself do not,
        // and those go to the base rule.
        if (this.PrimaryProperty.Type.GetInterfaces().Contains(typeof(System.Collections.ICollection)))
        {
            var o_val = ((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty] as System.Collections.ICollection;
            if (o_val == null || o_val.Count == 0)
            {
                RuleFailed(context);
            }
            return;
        }

		base.Execute(context);
    }

    private void RuleFailed(IRuleContext context)
    {
        // The result carries the rule's own Severity, so a rule set to warning or information
        // reports at that level.
        context.Results.Add(new RuleResult(RuleName, this.PrimaryProperty, GetMessage())
        {
            Severity = Severity
        });
    }

    public RequiredEx(IPropertyInfo primaryProperty, string message): base(primaryProperty, message)
    {}

    public RequiredEx(IPropertyInfo primaryProperty, Func<string> messageDelegate) : base(primaryProperty, messageDelegate)
    {}

}
