/*
 * Holds a CSLA mobile list of search criteria and renders it one criterion per line. The
 * constructor creates the list empty, and the setter is private, so Criteria is never null after
 * construction.
 */
using System.Text;
using Csla;
using Csla.Core;
using TELTATRA.BusinessCore.BusinessObjects;

namespace TELTATRA.BusinessCore.SearchCriteria;

[Serializable]
public abstract class SearchCriteriaBase : CslaDto<SearchCriteriaBase>
{
    public static PropertyInfo<MobileList<SearchCriterion>> CriteriaProperty { get; } = RegisterProperty<MobileList<SearchCriterion>>("Criteria");

    public MobileList<SearchCriterion> Criteria
    {
        get => ReadProperty(CriteriaProperty);
        private set => LoadProperty(CriteriaProperty, value);
    }

    protected SearchCriteriaBase()
    {
        Criteria = new MobileList<SearchCriterion>();
    }

    public override string ToString()
    {
        var builder = new StringBuilder();

        foreach (var criterion in Criteria)
        {
            // Braces in each criterion's text become parentheses. Example: "Name { x } " becomes
            // "[ Name ( x )  ]" followed by a newline.
            builder.Append($"[ {criterion.ToString().Replace('{', '(').Replace('}', ')')} ]{Environment.NewLine}");
        }

        return builder.ToString();
    }
}
