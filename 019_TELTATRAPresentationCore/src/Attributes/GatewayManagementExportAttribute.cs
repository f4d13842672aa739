using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Attributes
{
    /// <summary>
    /// Exports the gateway management of one module type.
    /// The attribute is also the metadata view of its exports, built from the metadata dictionary.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class GatewayManagementExportAttribute : ExportAttribute
    {
        public GatewayManagementExportAttribute()
            : base(typeof(IGatewayManagement))
        {
        }

        public GatewayManagementExportAttribute(IDictionary<string, object> metadata)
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
