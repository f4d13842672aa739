/*
 * Object whose non-dirty children can be unloaded and later restored, with IsDirty exposed
 * alongside.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IDeferrable
    {
        bool IsDirty { get; }
        void UnloadNonDirtyChildren();
        void RestoreChildren();
    }
}
