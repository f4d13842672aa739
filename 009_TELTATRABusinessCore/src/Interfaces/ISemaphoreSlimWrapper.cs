/*
 * Runs an async function, with or without a result, or a plain action; the two async forms return
 * a GenericResult.
 */
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface ISemaphoreSlimWrapper
    {
        Task<GenericResult<T>> Run<T>(Func<Task<T>> function);
        Task<GenericResult> Run(Func<Task> function);
        Task Run(Action action);
    }
}
