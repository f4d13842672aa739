/*
 * Points at which a fetch callback fires; FetchSuccess shares value 1 with FetchComplete, and
 * because the enum is not Flags, All is the single value 5, not a combination.
 */
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum FetchCallbackOn
    {
        FirstPageComplete,
        FetchComplete,

        // Names the callers use
        FetchSuccess = FetchComplete,
        DeserializationComplete = 2,
        ReturnEndOfExecution = 3,
        MainThread = 4,
        All = 5
    }
}
