/*
 * Describes one search condition: a property, an operator string that defaults to "=", and a list
 * of values. The base class keeps the property name, the operator and the values as CSLA managed
 * properties so they are serialized, but the PropertyInfo field is not serialized. The generic
 * subclass recovers it by looking the stored name up among T's registered properties.
 */
using System.Collections;
using Csla;
using Csla.Core;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.SearchCriteria;

[Serializable]
public class SearchCriterion<T> : SearchCriterion
{
    /// <summary>
    /// Falls back to T's registered property with the stored name whenever the field is null, as it
    /// is when it has not come through serialization.
    /// </summary>
    public override IPropertyInfo PropertyInfo => base.PropertyInfo ?? FieldManager.PropertyInfoManager.GetRegisteredProperty(typeof(T), PropertyName);

    public SearchCriterion(IPropertyInfo property, object criteria, string op = "=") : base(property, criteria, op)
    {
    }

    /// <summary>
    /// Copies the property, values and operator. The values list is passed on as an IEnumerable, so
    /// its items are copied into a new list rather than shared.
    /// </summary>
    public SearchCriterion(SearchCriterion criterion) : this(criterion.PropertyInfo, criterion.Value, criterion.Operator)
    {
    }
}

[Serializable]
public class SearchCriterion : CriteriaBase<SearchCriterion>
{
    [field: NonSerialized] public virtual IPropertyInfo PropertyInfo { get; }

    public static PropertyInfo<string> PropertyNameProperty { get; } = RegisterProperty<string>("PropertyName");

    public static PropertyInfo<string> OperatorProperty { get; } = RegisterProperty<string>("Operator");

    public static PropertyInfo<MobileList<object>> ValueProperty { get; } = RegisterProperty<MobileList<object>>("Value");

    public string PropertyName
    {
        get => ReadProperty(PropertyNameProperty);
        private set => LoadProperty(PropertyNameProperty, value);
    }

    public string Operator
    {
        get => ReadProperty(OperatorProperty);
        private set => LoadProperty(OperatorProperty, value);
    }

    public MobileList<object> Value
    {
        get => ReadProperty(ValueProperty);
        private set => LoadProperty(ValueProperty, value);
    }

    public override string ToString() => $"{PropertyInfo.Name} {{ {string.Join(StringResources.Message_ListSeperator, Value)} }} ";

    public SearchCriterion(IPropertyInfo property, object criteria, string op = "=")
    {
        Value = new MobileList<object>();

        PropertyInfo = property;
        PropertyName = property.Name;
        Operator = op;

        // A string counts as one value even though it is IEnumerable, and other sequences are
        // flattened one level. Examples: "abc" gives one value, new[] {1, 2} gives two, and null
        // gives one null value.
        if (criteria is string || criteria is not IEnumerable)
        {
            Value.Add(criteria);
        }
        else
        {
            foreach (var crit in criteria as IEnumerable)
            {
                Value.Add(crit);
            }
        }
    }
}
