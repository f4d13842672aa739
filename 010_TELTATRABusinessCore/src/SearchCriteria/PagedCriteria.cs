/*
 * A CSLA criteria object that carries a page number and a page size as registered managed
 * properties, so both serialize with the criteria (the root-list form of ChildPagedCriteria).
 */
using Csla;

namespace TELTATRA.BusinessCore.SearchCriteria;

[Serializable]
public class PagedCriteria : CriteriaBase<PagedCriteria>
{
    public PagedCriteria(int page, int pageSize)
    {
        Page = page;
        PageSize = pageSize;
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

    public static PropertyInfo<int> PageSizeProperty { get; } = RegisterProperty<int>(c => c.PageSize);

    public static PropertyInfo<int> PageProperty { get; } = RegisterProperty<int>(c => c.Page);
}
