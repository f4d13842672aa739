using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TELTATRA.PresentationCore.Interfaces;

namespace TELTATRA.PresentationCore.Attributes
{
    /// <summary>
    /// Exports a generic workspace under a navigation path.
    /// The attribute is also the metadata view of its exports, built from the metadata dictionary.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class GenericWorkspaceExportAttribute : ExportAttribute, IWorkspaceMetadata
    {
        public GenericWorkspaceExportAttribute()
            : base(typeof(INavigationControl))
        {
        }

        public GenericWorkspaceExportAttribute(IDictionary<string, object> metadata)
            : this()
        {
            if (metadata.TryGetValue(nameof(Path), out var path))
            {
                Path = (string)path;
            }
            if (metadata.TryGetValue(nameof(PathRank), out var pathRank))
            {
                PathRank = (int)pathRank;
            }
            if (metadata.TryGetValue(nameof(WorkspaceInfoType), out var workspaceInfoType))
            {
                WorkspaceInfoType = (Type)workspaceInfoType;
            }
        }

        public string Path { get; set; }

        public int PathRank { get; set; }

        public Type WorkspaceInfoType { get; set; }
    }
}
