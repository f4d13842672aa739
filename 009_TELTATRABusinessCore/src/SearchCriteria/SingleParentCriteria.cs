/*
 * A serializable holder of one parent Guid, set only by the constructor. The criteria subclass
 * adds nothing, and its private parameterless constructor leaves ParentId as Guid.Empty.
 */
using Csla;

namespace TELTATRA.BusinessCore.SearchCriteria;

[Serializable]
public class SingleParent
{
    protected Guid _parentId;

    public Guid ParentId => _parentId;

    public SingleParent(Guid id) => _parentId = id;

    protected SingleParent()
    {
    }
}

[Serializable]
public class SingleParentCriteria : SingleParent
{
    public SingleParentCriteria(Guid parentId) : base(parentId)
    {
    }

    private SingleParentCriteria()
    {
    }
}
