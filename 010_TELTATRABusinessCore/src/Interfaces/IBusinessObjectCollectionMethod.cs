/*
 * Three asynchronous collection operations, each returning a T wrapped in a GenericResult: a full
 * fetch, an append that takes a timestamp, deleted Guids and the existing collection, and a search
 * by Guids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IBusinessObjectCollectionMethod<T>
    {
        Task<GenericResult<T>> FetchAllAsync();
        Task<GenericResult<T>> AppendNewItemsAsync(DateTime newerThan, List<Guid> deletedIds, T existingCollection);
        Task<GenericResult<T>> SearchAsync(IEnumerable<Guid> ids);
    }
}
