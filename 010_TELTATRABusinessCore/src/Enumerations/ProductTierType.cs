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
        Aquaculture
    }
}
