namespace TELTATRA.BusinessCore.Enumerations
{
    /// <summary>
    /// How an alarm filter matches severities.
    /// </summary>
    public enum FilterSeverityType
    {
        AllSeverities,
        Range,
        SpecificValue
    }
}
