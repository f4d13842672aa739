using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    [ExcludeFromCodeCoverage]
    public enum FetchCallbackOn
    {
        FirstPageComplete,
        FetchComplete,
    }
}
