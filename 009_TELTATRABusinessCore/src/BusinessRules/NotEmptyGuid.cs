/*
 * Breaks a Guid property whose value is Guid.Empty, naming the property by the supplied label in
 * the message.
 */
using Csla.Core;
using Csla.Rules;
using TELTATRA.StringResourceCore;

namespace TELTATRA.BusinessCore.BusinessRules;

public class NotEmptyGuid : BusinessRule
{
	public string PrimaryPropertyName { get; set; }

	public NotEmptyGuid(IPropertyInfo primaryProperty, string primaryPropertyName) : base(primaryProperty)
	{

        // The null check works whether or not the base constructor has already created the list.
        // Either way the primary property is added, so its value appears in InputPropertyValues.
        if (this.InputProperties == null)
        {
            this.InputProperties = new List<IPropertyInfo>();
        }

        this.InputProperties.Add(primaryProperty);

		PrimaryPropertyName = primaryPropertyName;
    }

    protected override void Execute(IRuleContext context)
    {
        var value = (Guid)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty];
        if (Guid.Empty.Equals(value))
        {
            context.AddErrorResult(PrimaryProperty, string.Format(StringResourceCore.Resources.StringResources.Error_ValueMustBeSpecified, PrimaryPropertyName));
		}
    }

}
