/*
 * Kinds of object tree change; the ModelTree names alias Added (1) and Removed (2), and
 * BrokenRulesUpdated takes the next value, 3.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.EventArguments
{
    [ExcludeFromCodeCoverage]
    public enum ObjectTreeChangeType
    {
        Updated,
        Added,
        Removed,

        // Names the callers use
        AddedToModelTree = Added,
        RemovedFromModelTree = Removed,
        BrokenRulesUpdated = 3
    }
}
