using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Enumerations
{
    /// <summary>
    /// Represents the possible message formatting classifications.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Flags]
    public enum MessageFormats
    {
        /// <summary>
        /// Specifies no message formatting.
        /// </summary>
        [Description("Unformatted")] None = 0,

        /// <summary>
        /// Specifies plain text message formatting.
        /// </summary>
        [Description("Plain Text")] PlainText = 1,

        /// <summary>
        /// Specifies rich text message formatting.
        /// </summary>
        [Description("Rich Text")] RichText = 2,

        // Names the callers use
        Email = 3
    }
}
