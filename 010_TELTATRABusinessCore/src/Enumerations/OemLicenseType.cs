/*
 * Serializable license variants; the three later names are aliases, with Ge and Standard both
 * equal to 1 and Expert equal to 2.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public enum OemLicenseType
    {
        None,
        GE,
        Galleto,

        // Names the callers use
        Ge = GE,
        Standard = GE,
        Expert = Galleto
    }
}
