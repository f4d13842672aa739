/*
 * Calls a WCF client TService, which must derive from ClientBase<TContract> and implement
 * TContract, with four choices of target: preferred, round robin, all, or all peers. Each choice
 * has a plain overload and a result-returning overload, and results come back wrapped in
 * GenericResult.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// TService is declared out, so an invoker for a derived client type can be used where one for
    /// its base client type is expected.
    /// </summary>
    public interface IInvoker<TContract, out TService>
        where TContract : class
        where TService : ClientBase<TContract>, TContract
    {
        Task<GenericResult> TryInvokePreferredAsync(Func<TService, Task> method);
        Task<GenericResult<TResult>> TryInvokePreferredAsync<TResult>(Func<TService, Task<TResult>> method);
        Task<GenericResult> TryInvokeRoundRobinAsync(Func<TService, Task> method);
        Task<GenericResult<TResult>> TryInvokeRoundRobinAsync<TResult>(Func<TService, Task<TResult>> method);
        /// <summary>
        /// The all and all-peers forms return a List of TResult, while the single-target forms
        /// return one TResult.
        /// </summary>
        Task<GenericResult> TryInvokeAllAsync(Func<TService, Task> method);
        Task<GenericResult<List<TResult>>> TryInvokeAllAsync<TResult>(Func<TService, Task<TResult>> method);
        Task<GenericResult> TryInvokeAllPeersAsync(Func<TService, Task> method);
        Task<GenericResult<List<TResult>>> TryInvokeAllPeersAsync<TResult>(Func<TService, Task<TResult>> method);
    }
}
