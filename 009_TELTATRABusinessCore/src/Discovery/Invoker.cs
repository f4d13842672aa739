/*
 * Runs a call on TServiceContract against endpoints chosen by an IServiceEndpointCache, in four
 * modes: the preferred endpoint, the next round-robin endpoint, every matching endpoint, or every
 * peer endpoint. Each void overload adapts its delegate through the inherited HandleVoidResult and
 * forwards to the generic overload of the same mode. The single-endpoint modes pass an address
 * selector to an InvokeAtAddressAsync overload that takes a selector. The multi-endpoint modes
 * fetch the endpoint list once and fan out through the private overloads below, where each
 * endpoint gets at most two attempts.
 */
namespace TELTATRA.BusinessCore.Discovery
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using TELTATRA.BusinessCore.Interfaces;
    using TELTATRA.BusinessCore.MessageData;

    public class
        Invoker<TServiceContract> : EndpointInvoker<TServiceContract>, IInvoker<TServiceContract> where
        TServiceContract : class
    {
        private readonly IServiceEndpointCache _serviceEndpointCache;

        public Invoker(IServiceEndpointCache serviceEndpointCache, IPortMismatch portMismatch, ILogger logger)
            : base(portMismatch, logger)
        {
            _serviceEndpointCache = serviceEndpointCache;
        }

        /// <summary>
        /// The void delegate is wrapped so that it can reuse the generic preferred-endpoint path.
        /// </summary>
        public async Task<GenericResult> TryInvokePreferredAsync(Func<TServiceContract, Task> method,
            ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan())
        {
            return await TryInvokePreferredAsync(
                async service => await HandleVoidResult(service, method), filter, log, retryDelay);
        }

        public async Task<GenericResult<TResult>> TryInvokePreferredAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true,
            TimeSpan retryDelay = new TimeSpan())
        {
            // GetPreferredAddress leaves out the address it is given, along with any endpoint that
            // has the same machine name and port, so the selector never returns the previous
            // address it receives.
            return await InvokeAtAddressAsync<TResult>(
                method,
                previousAddress => _serviceEndpointCache.GetPreferredAddress<TServiceContract>(filter, previousAddress),
                log, retryDelay);
        }

        public async Task<GenericResult> TryInvokeRoundRobinAsync(Func<TServiceContract, Task> method,
            ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan())
        {
            return await TryInvokeRoundRobinAsync(
                async service => await HandleVoidResult(service, method), filter, log, retryDelay);
        }

        public async Task<GenericResult<TResult>> TryInvokeRoundRobinAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true,
            TimeSpan retryDelay = new TimeSpan())
        {
            // The previous address is ignored, and each call of this selector advances the
            // round-robin counter for this filter.
            return await InvokeAtAddressAsync<TResult>(method,
                _ => _serviceEndpointCache.GetRoundRobinAddress<TServiceContract>(filter), log, retryDelay);
        }

        public async Task<GenericResult> TryInvokeAllAsync(Func<TServiceContract, Task> method, ModuleFilter filter,
            bool log = true, TimeSpan retryDelay = new TimeSpan())
        {
            return await TryInvokeAllAsync(
                async service => await HandleVoidResult(service, method), filter, log, retryDelay);
        }

        public async Task<GenericResult<List<TResult>>> TryInvokeAllAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true,
            TimeSpan retryDelay = new TimeSpan())
        {
            // The endpoint list is read once, when the call starts, so endpoints added to the
            // cache during the fan-out are not called.
            return await InvokeAtAddressAsync(method,
                _serviceEndpointCache.GetAddresses<TServiceContract>(filter), log, retryDelay);
        }

        public async Task<GenericResult> TryInvokeAllPeersAsync(Func<TServiceContract, Task> method,
            ModuleFilter filter, bool log = true, TimeSpan retryDelay = new TimeSpan())
        {
            return await TryInvokeAllPeersAsync(async service => await HandleVoidResult(service, method), filter, log,
                retryDelay);
        }

        public async Task<GenericResult<List<TResult>>> TryInvokeAllPeersAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method, ModuleFilter filter, bool log = true,
            TimeSpan retryDelay = new TimeSpan())
        {
            // In ServiceEndpointCache, GetPeerAddresses returns the same list as GetAddresses for
            // the filter.
            return await InvokeAtAddressAsync(method, _serviceEndpointCache.GetPeerAddresses<TServiceContract>(filter), log,
                retryDelay);
        }

        private async Task<GenericResult<List<TResult>>> InvokeAtAddressAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method, List<IEndpoint> endpoints, bool log, TimeSpan retryDelay)
        {
            // With no endpoints the result fails, but Result is still an empty list rather than
            // null.
            if (endpoints.Count == 0)
            {
                return new GenericResult<List<TResult>>(false, "There are no endpoints found")
                    { Result = new List<TResult>() };
            }

            // Select is lazy, and Task.WhenAll enumerates it, starting every endpoint call
            // concurrently; the results come back in endpoint order.
            var tasks = endpoints.Select(endpoint => InvokeAtAddressAsync(method, endpoint, log, retryDelay));
            var results = await Task.WhenAll(tasks);
            var successfulCalls = results.Count(r => r.Succeeded);
            // Success is all-or-nothing. For example, with 3 endpoints and 1 failure the message
            // is "Unable to invoke 1 of 3 endpoints." and the result is failed.
            var succeeded = successfulCalls == endpoints.Count;
            // Even on overall failure the list keeps the results of the calls that succeeded, but
            // it drops null results, so it can be shorter than successfulCalls.
            var resultList = results.Where(r => r.Succeeded && r.Result != null).Select(r => r.Result).ToList();
            return new GenericResult<List<TResult>>(succeeded,
                succeeded
                    ? string.Empty
                    : $"Unable to invoke {endpoints.Count - successfulCalls} of {endpoints.Count} endpoints.")
                { Result = resultList };
        }

        private async Task<GenericResult<TResult>> InvokeAtAddressAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method, IEndpoint endpoint, bool log, TimeSpan retryDelay)
        {
            // The first attempt passes LogType.Engineering to DynamicInvoke, and only the retry
            // passes LogType.Error.
            var result = await DynamicInvoke(method, endpoint, LogType.Engineering, log, true);
            if (!result.Succeeded)
            {
                // retryDelay defaults to a zero TimeSpan, so unless a delay is given the retry
                // follows at once.
                await Task.Delay(retryDelay);
                if (log)
                {
                    Logger.Log(LogType.Warning, (int)AppModule.BusinessCore, (int)LogEvent.GENERALMESSAGE,
                        "Unable to contact all Services for {0}. Retrying...", endpoint.Information.Host);
                }

                // This is the second and last attempt; there is no further retry.
                result = await DynamicInvoke(method, endpoint, LogType.Error, log, true);
            }

            // This error is logged only after both attempts have failed.
            if (!result.Succeeded && log)
            {
                Logger.Log(LogType.Error, (int)AppModule.BusinessCore, (int)LogEvent.GENERALMESSAGE,
                    "Unable to contact all Services for {0}. Calls aborted.", endpoint.Information.Host);
            }

            return result;
        }
    }
}
