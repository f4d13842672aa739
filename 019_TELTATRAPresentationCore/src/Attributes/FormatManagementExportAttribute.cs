using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TELTATRA.PresentationCore.Interfaces.Formats;

namespace TELTATRA.PresentationCore.Attributes
{
    /// <summary>
    /// Exports the format management of one module type.
    /// The attribute is also the metadata view of its exports, built from the metadata dictionary.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class FormatManagementExportAttribute : ExportAttribute
    {
        public FormatManagementExportAttribute()
            : base(typeof(IFormatManagement))
        {
        }

        public FormatManagementExportAttribute(IDictionary<string, object> metadata)
            : this()
        {
            if (metadata.TryGetValue(nameof(ModuleType), out var moduleType))
            {
                ModuleType = (string)moduleType;
            }
        }

        public string ModuleType { get; set; }
    }
}
