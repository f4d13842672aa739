/*
 * Declares four ways of calling a service contract: preferred, round-robin, all, and all peers.
 * Each comes in two forms, one for calls without a result and one that returns a value. Every
 * method takes the call as a delegate over the contract, a ModuleFilter, a log flag that defaults
 * to true, and a retry delay. Outcomes come back as GenericResult, so failures are returned rather
 * than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Calls a service contract at the endpoints the service endpoint cache knows (Invoker implements it).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface IInvoker<TServiceContract> : IEndpointInvoker<TServiceContract> where TServiceContract : class
    {
        /// <summary>
        /// new TimeSpan() equals TimeSpan.Zero, so the retry delay is zero unless the caller passes
        /// one.
        /// </summary>
        Task<GenericResult> TryInvokePreferredAsync(Func<TServiceContract, Task> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
        Task<GenericResult<TResult>> TryInvokePreferredAsync<TResult>(Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
        Task<GenericResult> TryInvokeRoundRobinAsync(Func<TServiceContract, Task> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
        Task<GenericResult<TResult>> TryInvokeRoundRobinAsync<TResult>(Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
        Task<GenericResult> TryInvokeAllAsync(Func<TServiceContract, Task> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
        /// <summary>
        /// The result forms of the all and all-peers calls return a List of TResult, while
        /// preferred and round-robin return a single TResult.
        /// </summary>
        Task<GenericResult<List<TResult>>> TryInvokeAllAsync<TResult>(Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
        Task<GenericResult> TryInvokeAllPeersAsync(Func<TServiceContract, Task> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
        Task<GenericResult<List<TResult>>> TryInvokeAllPeersAsync<TResult>(Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan());
    }
}
