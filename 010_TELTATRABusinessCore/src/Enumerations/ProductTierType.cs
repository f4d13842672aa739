/*
 * Serializable product tiers; the first five take 0 to 4 implicitly, and the later block continues
 * explicitly at 5 through 9, so no two names share a value.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public enum ProductTierType
    {
        None,
        Standard,
        Interactive,
        Advanced,
        Aquaculture,

        // Names the callers use
        Unlicensed = 5,
        Basic = 6,
        Professional = 7,
        Expert = 8,
        Ultimate = 9
    }
}
