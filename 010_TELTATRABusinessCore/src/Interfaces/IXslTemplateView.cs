/*
 * Read-only view of an XSL template: identity, language, the format, target data and message part
 * enums, the XSL text, state flags, and a date-time format choice with a custom format string
 * beside it.
 */
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IXslTemplateView
    {
        string Name { get; }
        System.Guid Id { get; }
        System.DateTime LastModifiedDate { get; }
        string Language { get; }
        MessageFormats FormatType { get; }
        TargetDataTypes TargetData { get; }
        MessageParts MessagePart { get; }
        string Xsl { get; }
        bool IsEditable { get; }
        bool IsEmpty { get; }
        bool IsReadOnly { get; }
        bool IsValid { get; }
        DateTimeFormatType DateTimeFormat { get; }
        string CustomDateTimeFormat { get; }
    }
}
