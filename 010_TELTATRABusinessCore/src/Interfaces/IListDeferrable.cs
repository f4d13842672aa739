/*
 * List-level deferral in which dirty children come back as an untyped object, with a separate
 * restore step.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IListDeferrable
    {
        object GetDirtyChildren();
        void RestoreChildren();
    }
}
