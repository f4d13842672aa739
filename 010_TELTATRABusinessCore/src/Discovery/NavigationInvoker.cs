/*
 * Lets callers invoke a service on an endpoint taken from INavigationEndpointProvider, so they
 * need not supply one themselves. Each call fetches one endpoint and returns the provider's
 * failure if that fails. Otherwise it runs the inherited invoke-and-retry path and disposes the
 * endpoint once that finishes.
 */
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using System;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Discovery
{
    public class NavigationInvoker<TServiceContract> : EndpointInvoker<TServiceContract>, INavigationInvoker<TServiceContract>
        where TServiceContract : class
    {
        private readonly INavigationEndpointProvider _navigationEndpointProvider;

        /// <summary>
        /// With no IPortMismatch, a port-mismatch error on these calls clears the endpoint's port
        /// and fails without notifying anyone.
        /// </summary>
        public NavigationInvoker(INavigationEndpointProvider navigationEndpointProvider, ILogger logger) : base(null, logger)
        {
            _navigationEndpointProvider = navigationEndpointProvider;
        }

        public async Task<GenericResult> TryInvokeAsync(
            Func<TServiceContract, Task> method,
            bool log = true,
            TimeSpan retryDelay = new(),
            bool returnErrorDetail = false
        )
        {
            var getEndpointResult = _navigationEndpointProvider.GetEndpoint();

            if (!getEndpointResult.Succeeded)
                return getEndpointResult;

            // The endpoint is disposed only after the awaited invocation, retry included, has
            // completed.
            using (getEndpointResult.Result)
                return await TryInvokeAsync(
                    service => HandleVoidResult(service, method),
                    getEndpointResult.Result,
                    log,
                    retryDelay,
                    returnErrorDetail
                );
        }

        public async Task<GenericResult<TResult>> TryInvokeAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method,
            bool log = true,
            TimeSpan retryDelay = new(),
            bool returnErrorDetail = false
        )
        {
            var getEndpointResult = _navigationEndpointProvider.GetEndpoint();

            // Carries the provider's failure over into the typed result.
            if (!getEndpointResult.Succeeded)
                return new GenericResult<TResult>(getEndpointResult);

            using (getEndpointResult.Result)
                return await InvokeAtAddressAsync(method, _ => getEndpointResult.Result, log, retryDelay, returnErrorDetail);
        }
    }
}
