/*
 * Describes a UI component by type, a System.Version and a relative path.
 */
using System;
using System.ServiceModel;
using TELTATRA.BusinessCore.DTOs;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IModuleUIComponentDto
    {
        string Type { get; }
        Version Version { get; }
        string RelativePath { get; }
    }
}
