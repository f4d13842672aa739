/*
 * Breaks the primary property when its value compares equal to a second property's value, naming
 * both by the supplied labels.
 */
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using TELTATRA.StringResourceCore;

namespace TELTATRA.BusinessCore.BusinessRules;

public class NotEqualTo : CommonBusinessRule
{
    private IPropertyInfo CompareTo { get; set; }

	public string PrimaryPropertyName { get; set; }
	public string CompareToName { get; set; }

    public NotEqualTo(IPropertyInfo primaryProperty, string primaryPropertyName, IPropertyInfo compareToProperty, string compareToName) : base(primaryProperty)
	{
        CompareTo = compareToProperty;

        InputProperties = new List<IPropertyInfo> { primaryProperty, compareToProperty };

        PrimaryPropertyName = primaryPropertyName;
        CompareToName = compareToName;
    }

    protected override void Execute(IRuleContext context)
    {
        var value1 = (IComparable)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[PrimaryProperty];
        var value2 = (IComparable)((Dictionary<IPropertyInfo, object>)context.InputPropertyValues)[CompareTo];

        // Comparer<IComparable>.Default handles nulls: two nulls count as equal and fail, while a
        // null against a non-null value counts as different and passes. Example: 3 against 3 adds
        // the error; 3 against 4 does not.
        if (Comparer<IComparable>.Default.Compare(value1, value2) == 0)
        {
            context.AddErrorResult(string.Format(StringResourceCore.Resources.StringResources.Error_MustNotBeTheSame, PrimaryPropertyName, CompareToName));
        }
    }
}
