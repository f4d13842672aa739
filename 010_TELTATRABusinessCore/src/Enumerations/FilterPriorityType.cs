namespace TELTATRA.BusinessCore.Enumerations
{
    /// <summary>
    /// How an alarm filter matches priorities.
    /// </summary>
    public enum FilterPriorityType
    {
        AllPriorities,
        Range,
        SpecificPriority
    }
}
