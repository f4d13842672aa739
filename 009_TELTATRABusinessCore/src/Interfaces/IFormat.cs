/*
 * Two views of a message format. IFormatEdit is an editable business object with a simple-format
 * flag and a format type. IFormatView is read-only and comparable, and adds name, language, target
 * data and message part.
 */
using System;
using TELTATRA.BusinessCore.Enumerations;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IFormatEdit : IWin911BusinessBase, IModuleType
    {
        Boolean IsSimpleFormat { get; set; }
        MessageFormats FormatType { set; get; }
    }

    public interface IFormatView : IWin911ReadOnlyBase, IComparable<IFormatView>, IModuleType
    {
        String Name { get; }
        String Language { get; }
        TargetDataTypes TargetData { get; }
        MessageParts MessagePart { get; }
        Boolean IsSimpleFormat { get; }
    }
}
