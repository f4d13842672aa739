/*
 * Three list refresh modes numbered 0 to 2; any reference to the type raises an obsolete warning.
 */
using Csla;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    [System.Obsolete("Delete it")]
    public enum ListRefreshMethod
    {
        Conventional,

        Naive,

        Granular
    }
}
