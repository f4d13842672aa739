namespace TELTATRA.BusinessCore.Enumerations
{
    /// <summary>
    /// How the conditions of a filter combine.
    /// </summary>
    public enum FilterOperatorType
    {
        And,
        Or,
        Uninitialized
    }
}
