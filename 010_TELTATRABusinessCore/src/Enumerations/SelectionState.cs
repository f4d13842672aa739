/*
 * Three selection states numbered 0 to 2, with Unselected as the default zero value.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum SelectionState
    {
        Unselected,
        Selected,
        Peeked
    }
}
