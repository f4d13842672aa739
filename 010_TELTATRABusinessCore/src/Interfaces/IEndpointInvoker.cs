/*
 * Runs a call against a contract through an IEndpoint and returns a GenericResult, or a
 * GenericResult<TResult> for calls with a value; the out modifier lets an invoker of a derived
 * contract stand in for an invoker of its base.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using Grpc.Net.Client;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IEndpointInvoker<out TContract>
    {
        bool IsPortMismatchHandled { get; set; }
        /// <summary>
        /// retryDelay defaults to TimeSpan.Zero, logging is on and error detail is off unless the
        /// caller passes other values.
        /// </summary>
        Task<GenericResult> TryInvokeAsync(Func<TContract, Task> method, IEndpoint endpoint, bool log = true, TimeSpan retryDelay = default, bool returnErrorDetail = false);
        Task<GenericResult<TResult>> TryInvokeAsync<TResult>(Func<TContract, Task<TResult>> method, IEndpoint endpoint, bool log = true, TimeSpan retryDelay = default, bool returnErrorDetail = false);
    }
}
