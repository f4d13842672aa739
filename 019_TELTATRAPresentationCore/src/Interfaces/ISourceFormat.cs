using System;
using System.Collections.ObjectModel;

namespace TELTATRA.PresentationCore.Interfaces
{
    /// <summary>
    /// A source that names its own simple-format items in place of the default alarm and report items.
    /// </summary>
    public interface ISourceFormat
    {
        ReadOnlyDictionary<string, string> AlarmSimpleFormatItems { get; }
        ReadOnlyDictionary<string, string> ReportSimpleFormatItems { get; }
    }
}
