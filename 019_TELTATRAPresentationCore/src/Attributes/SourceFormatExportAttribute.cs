using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Attributes
{
    /// <summary>
    /// Exports the simple-format items of one source type.
    /// The attribute is also the metadata view of its exports, built from the metadata dictionary.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SourceFormatExportAttribute : ExportAttribute
    {
        public SourceFormatExportAttribute()
            : base(typeof(ISourceFormat))
        {
        }

        public SourceFormatExportAttribute(IDictionary<string, object> metadata)
            : this()
        {
            if (metadata.TryGetValue(nameof(SourceType), out var sourceType))
            {
                SourceType = (string)sourceType;
            }
        }

        public string SourceType { get; set; }
    }
}
