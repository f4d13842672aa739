/*
 * Returns a list of module port numbers inside a GenericResult.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IPortFinder
    {
        GenericResult<List<int>> GetModulePorts();
    }
}
