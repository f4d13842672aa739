namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Provides a way for classes to know when they will be used in their ReadOnly form.
    /// </summary>
    internal interface IReadOnly
    {
        bool IsReadOnly { get; set;}
    }
}
