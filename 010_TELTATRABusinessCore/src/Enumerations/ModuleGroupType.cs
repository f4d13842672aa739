/*
 * Module group kinds numbered 0 to 3, with Common fixed explicitly at the next value, 4.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum ModuleGroupType
    {
        None,
        Source,
        Notifier,
        Support,

        // Names the callers use
        Common = 4
    }
}
