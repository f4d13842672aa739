/*
 * Builds a criteria list for business type T. Only criteria whose property is registered for T are
 * kept, and each kept criterion is wrapped in a SearchCriterion<T>. Criteria on other properties
 * are dropped without error, so the list can end up empty.
 */
using System.Collections;
using Csla.Core;

namespace TELTATRA.BusinessCore.SearchCriteria;

[Serializable]
public class SearchCriteria<T> : SearchCriteriaBase
{
    /// <summary>
    /// Looked up again on every call, so each validation rereads T's registered properties.
    /// </summary>
    private IList<IPropertyInfo> ValidProperties => FieldManager.PropertyInfoManager.GetRegisteredProperties(typeof(T));

    private bool ValidateCriterion(IPropertyInfo propertyInfo) => ValidProperties.Contains(propertyInfo);

    public SearchCriteria() { }

    public SearchCriteria(IPropertyInfo propertyInfo, object criteria, string op = "=")
    {
        if (ValidateCriterion(propertyInfo))
        {
            Criteria.Add(new SearchCriterion<T>(propertyInfo, criteria, op));
        }
    }

    public SearchCriteria(SearchCriterion criterion)
    {
        if (ValidateCriterion(criterion.PropertyInfo))
        {
            Criteria.Add(new SearchCriterion<T>(criterion));
        }
    }

    public SearchCriteria(IEnumerable<SearchCriterion> criteria)
    {
        // This is a lazy query; AddRange enumerates it once and copies each accepted criterion.
        var propertyCriteria = criteria.Where(criterion => ValidateCriterion(criterion.PropertyInfo)).Select(criterion => new SearchCriterion<T>(criterion));

        Criteria.AddRange(propertyCriteria);
    }
}
