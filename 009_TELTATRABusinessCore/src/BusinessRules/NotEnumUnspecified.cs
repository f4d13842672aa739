/*
 * Breaks an enum property whose current value is the member named Unspecified, naming the property
 * by the supplied label.
 */
using Csla.Core;
using Csla.Rules;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.StringResourceCore;

namespace TELTATRA.BusinessCore.BusinessRules;
public class NotEnumUnspecified : BusinessRule
{

	public string PrimaryPropertyName { get; set; }

	public NotEnumUnspecified(IPropertyInfo primaryProperty, string primaryPropertyName) : base(primaryProperty)
	{

		if (InputProperties == null)
		{
			InputProperties = new List<IPropertyInfo>();
		}

		InputProperties.Add(primaryProperty);

		PrimaryPropertyName = primaryPropertyName;
	}

	protected override void Execute(IRuleContext context)
	{
		// The comparison is by name, not by number, so it works for any enum type with a member
		// called Unspecified. Any value whose name differs passes, as does every value of an enum
		// without such a member.
		var enumVal = ((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty].ToString();

		if ("Unspecified" == enumVal) {
			context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_ValueMustBeSpecified, PrimaryPropertyName));
        }
	}
}
