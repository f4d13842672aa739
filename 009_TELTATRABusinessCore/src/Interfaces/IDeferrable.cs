/*
 * Object that can unload its non-dirty children and restore them later, and exposes IsDirty.
 */
namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IDeferrable
    {
        bool IsDirty { get; }
        void UnloadNonDirtyChildren();
        void RestoreChildren();
    }
}
