/*
 * Extends the endpoint invoker with overloads that drop the IEndpoint argument but keep the same
 * defaults for logging, retry delay and error detail.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using Grpc.Net.Client;

namespace TELTATRA.BusinessCore.Interfaces
{
    /// <summary>
    /// Invoker for Navigation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public interface INavigationInvoker<out TServiceContract> : IEndpointInvoker<TServiceContract>
    {
        /// <summary>
        /// A call such as TryInvokeAsync(f, endpoint) still binds to the inherited overload,
        /// because an IEndpoint cannot fill the bool log parameter.
        /// </summary>
        Task<GenericResult> TryInvokeAsync(Func<TServiceContract, Task> method, bool log = true, TimeSpan retryDelay = default, bool returnErrorDetail = false);
        Task<GenericResult<TResult>> TryInvokeAsync<TResult>(Func<TServiceContract, Task<TResult>> method, bool log = true, TimeSpan retryDelay = default, bool returnErrorDetail = false);
    }
}
