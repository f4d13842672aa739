/*
 * Internal item view on IDtoBase in which only Name is settable; descriptions, label ids and
 * source type are read-only.
 */
using System;
using System.Collections.ObjectModel;

namespace TELTATRA.BusinessCore.Interfaces
{
    internal interface IGeneralItem : IDtoBase
    {
        String Name { get; set; }
        String AreaDescription { get; }
        String AlarmPointDescription { get; }
        Collection<Guid> Labels { get; }
        String SourceType { get; }   
    }
}
