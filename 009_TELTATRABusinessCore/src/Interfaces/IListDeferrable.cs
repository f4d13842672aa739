namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Specifies the methods and properties that are required
    /// for a deferrable list.
    /// </summary>
    public interface IListDeferrable
    {
        object GetDirtyChildren();
        void RestoreChildren();
    }
}
