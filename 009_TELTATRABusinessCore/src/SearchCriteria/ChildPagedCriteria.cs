/*
 * A CSLA criteria object that carries a parent Guid, a page number and a page size as registered
 * managed properties, so all three serialize with the criteria.
 */
using Csla;

namespace TELTATRA.BusinessCore.SearchCriteria;

[Serializable]
public class ChildPagedCriteria : CriteriaBase<ChildPagedCriteria>
{
    public ChildPagedCriteria(Guid parentId, int page, int pageSize)
    {
        ParenId = parentId;
        Page = page;
        PageSize = pageSize;
    }

    public Guid ParenId
    {
        get => ReadProperty(ParentIdProperty);
        // LoadProperty stores the value without running CSLA business rules or authorization
        // checks.
        set => LoadProperty(ParentIdProperty, value);
    }

    public int PageSize
    {
        get => ReadProperty(PageSizeProperty);
        set => LoadProperty(PageSizeProperty, value);
    }

    public int Page
    {
        get => ReadProperty(PageProperty);
        set => LoadProperty(PageProperty, value);
    }

    /// <summary>
    /// The registered name comes from the lambda, so it is ParenId rather than ParentId, whatever
    /// the static property is called.
    /// </summary>
    public static PropertyInfo<Guid> ParentIdProperty { get; } = RegisterProperty<Guid>(c => c.ParenId);

    public static PropertyInfo<int> PageSizeProperty { get; } = RegisterProperty<int>(c => c.PageSize);

    public static PropertyInfo<int> PageProperty { get; } = RegisterProperty<int>(c => c.Page);
}
