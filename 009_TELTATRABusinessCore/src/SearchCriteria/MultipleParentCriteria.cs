/*
 * A serializable holder of two parent Guids that cannot change after construction. The criteria
 * subclass adds no state, and the parameterless constructors leave both Guids as Guid.Empty.
 */
namespace TELTATRA.BusinessCore.SearchCriteria;

[Serializable]
public class MultipleParent
{
    protected Guid _parent1;
    protected Guid _parent2;

    public Guid Parent1 => _parent1;

    public Guid Parent2 => _parent2;

    public MultipleParent(Guid id1, Guid id2)
    {
        _parent1 = id1;
        _parent2 = id2;
    }

    protected MultipleParent()
    {
    }
}

[Serializable]
public class MultipleParentCriteria : MultipleParent
{
    public MultipleParentCriteria(Guid parent1, Guid parent2) : base(parent1, parent2)
    {
    }

    private MultipleParentCriteria()
    {
    }
}
