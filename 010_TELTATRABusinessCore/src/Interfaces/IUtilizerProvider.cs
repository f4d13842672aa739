/*
 * Takes a list of Guids and asynchronously returns another Guid list inside a GenericResult.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IUtilizerProvider
    {
        Task<GenericResult<List<Guid>>> GetUtilizerCollectionAsync(List<Guid> idsGuids);
    }
}
