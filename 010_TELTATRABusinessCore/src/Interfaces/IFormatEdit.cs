/*
 * Editable format contract joining IWin911BusinessBase and IModuleType with a simple-format flag
 * and a MessageFormats value.
 */
using Csla;
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IFormatEdit : IWin911BusinessBase, IModuleType
    {
        bool IsSimpleFormat { get; set; }
        MessageFormats FormatType { get; set; }
    }
}
