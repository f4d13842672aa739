using Csla;
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    /// <summary>
    /// Represents the possible message parts classifications.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Flags]
    public enum MessageParts
    {
        None = 0,
        Subject = 1,
        Body = 2
    }
}
