/*
 * Read-only, comparable view of a format: name, language, target data kinds and message parts
 * (both flag enums), and a simple-format flag.
 */
using Csla;
using System;
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IFormatView : IWin911ReadOnlyBase, IComparable<IFormatView>, IModuleType
    {
        string Name { get; }
        string Language { get; }
        TargetDataTypes TargetData { get; }
        MessageParts MessagePart { get; }
        bool IsSimpleFormat { get; }
    }
}
