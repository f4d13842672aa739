/*
 * Four cardinality pairs as plain values 0 to 3; any reference to the type raises an obsolete
 * warning.
 */
using Csla;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    [System.Obsolete("Delete it")]
    public enum AssociationCardinality
    {
        One_One,
        One_Many,
        Many_One,
        Many_Many
    }
}
