/*
 * Serializable license kinds; the two later names are aliases that share values 1 and 2 with the
 * earlier members.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public enum LicenseType
    {
        None,
        TELTATRA,
        OEM,

        // Names the callers use
        Teltatra = TELTATRA,
        Oem = OEM
    }
}
