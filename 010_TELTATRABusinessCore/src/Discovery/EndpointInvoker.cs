/*
 * Calls a gRPC service contract on a module endpoint and reports the outcome as a GenericResult
 * instead of throwing. Both TryInvokeAsync overloads lead into InvokeAtAddressAsync, which runs
 * DynamicInvoke up to twice with a delay between the attempts. DynamicInvoke gets a call invoker,
 * builds the client and runs the caller's delegate. It hands RpcExceptions to HandleGrpcException,
 * which may refresh the port, ask IPortMismatch for a new one and retry once. Exception paths end
 * in LogServiceException, which builds the failure message and logs it only when logging is
 * requested.
 */
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using Grpc.Core;
using ProtoBuf.Grpc.Client;
using System;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Discovery
{
    public class EndpointInvoker<TServiceContract> : IEndpointInvoker<TServiceContract> where TServiceContract : class
    {
        /// <summary>
        /// May be null, as NavigationInvoker passes; HandleGrpcException checks for null before it
        /// uses it.
        /// </summary>
        protected readonly IPortMismatch PortMismatch;

        protected readonly ILogger Logger;

        /// <summary>
        /// Starts as true, so port-mismatch recovery in HandleGrpcException is on until a caller
        /// sets IsPortMismatchHandled to false.
        /// </summary>
        private readonly Concurrent<bool> _isPortMismatchHandled = new(true);

        public EndpointInvoker(IPortMismatch portMismatch, ILogger logger)
        {
            PortMismatch = portMismatch;
            Logger = logger;
        }

        public bool IsPortMismatchHandled
        {
            get => _isPortMismatchHandled.Value;
            // The update lambda ignores the current value and stores the assigned one.
            set => _isPortMismatchHandled.TryUpdate(_ => value);
        }

        public virtual async Task<GenericResult> TryInvokeAsync(
            Func<TServiceContract, Task> method,
            IEndpoint endpoint,
            bool log = true,
            TimeSpan retryDelay = new(),
            bool returnErrorDetail = false
        )
        {
            // Wraps the void delegate so it yields true once it completes, which lets the generic
            // path serve calls with no result.
            return await TryInvokeAsync(service => HandleVoidResult(service, method), endpoint, log, retryDelay,
                returnErrorDetail);
        }

        public virtual async Task<GenericResult<TResult>> TryInvokeAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method,
            IEndpoint endpoint,
            bool log = true,
            TimeSpan retryDelay = new(),
            bool returnErrorDetail = false
        )
        {
            // The delegate ignores its argument, so the first attempt and the retry both use the
            // endpoint the caller gave.
            return await InvokeAtAddressAsync(method, _ => endpoint, log, retryDelay, returnErrorDetail);
        }

        /// <summary>
        /// getEndpointDelegate is called with null for the first endpoint and with the failed
        /// endpoint for the retry. A null return at either point ends the call with a "no
        /// endpoints" failure. The first attempt logs at Important and the second at Error.
        /// </summary>
        protected virtual async Task<GenericResult<TResult>> InvokeAtAddressAsync<TResult>(
            Func<TServiceContract, Task<TResult>> method,
            Func<IEndpoint, IEndpoint> getEndpointDelegate,
            bool log,
            TimeSpan retryDelay,
            bool returnErrorDetail = false
        )
        {
            var endpoint = getEndpointDelegate(null);

            if (endpoint == null)
                return new GenericResult<TResult>(false, "There are no endpoints found");

            // Port-mismatch retry is allowed on both attempts here; only the nested retry inside
            // HandleGrpcException turns it off.
            var result = await DynamicInvoke(method, endpoint, LogType.Important, log, true);

            if (result.Succeeded)
                return result;

            if (log)
                Logger.Log(LogType.Warning, 1, (int)LogEvent.GENERALMESSAGE, "First use of service client failed, retrying...");

            endpoint = getEndpointDelegate(endpoint);

            if (endpoint == null)
                return new GenericResult<TResult>(false, "There are no endpoints found");

            // The delay applies only before the second attempt; the default TimeSpan is zero, so
            // by default the retry starts at once.
            await Task.Delay(retryDelay);

            result = await DynamicInvoke(method, endpoint, LogType.Error, log, true);

            if (result.Succeeded)
                return result;

            var errorMessage = "Use of service client failed. Call aborted.";

            // With returnErrorDetail the message grows to "Use of service client failed. Call
            // aborted. Error details: " followed by the second attempt's error.
            if (returnErrorDetail)
                errorMessage += " Error details: " + result.Error;

            if (log)
                Logger.Log(LogType.Error, 1, (int)LogEvent.GENERALMESSAGE, errorMessage);

            return new GenericResult<TResult>(false, errorMessage);
        }

        protected virtual async Task<GenericResult<TResult>> DynamicInvoke<TResult>(
            Func<TServiceContract, Task<TResult>> method,
            IEndpoint endpoint,
            LogType logLevel,
            bool log,
            bool retryPortMismatch
        )
        {
            // Declared outside the try so the catch can pass them on; a failure before they are
            // set reaches HandleGrpcException with a null port and an empty host.
            int? port = null;
            var originalHost = string.Empty;

            try
            {
                var callInvokerResult = await endpoint.GetCallInvoker(false);

                if (!callInvokerResult.Succeeded)
                {
                    if (log)
                        Logger.Log(LogType.Warning, "Unable to retrieve healthy communication channel, retrying...");

                    // Asks for a call invoker a second time with the flag set to true; if this
                    // also fails, the call ends without invoking the service.
                    callInvokerResult = await endpoint.GetCallInvoker(true);

                    if (!callInvokerResult.Succeeded)
                    {
                        var error = "Unable to retrieve healthy communication channel, " + callInvokerResult.Error;

                        if (log)
                            Logger.Log(LogType.Warning, error);

                        return new GenericResult<TResult>(false, error);
                    }
                }

                // This debug line is written whatever the log flag says.
                Logger.Log(LogType.Debug, 0, (int)LogEvent.GENERALMESSAGE,
                    $"Target Module: {endpoint.Information.Type}, Address: {endpoint.Information.Host}, Method: {method.Method.Name}");

                // Captures the port this call uses, so HandleGrpcException can tell whether
                // Information.Port has changed since the call started.
                port = endpoint.Information.Port;
                originalHost = $"{endpoint.Information.MachineName}:{port}";

                var serviceClient = callInvokerResult.Result.CreateGrpcService<TServiceContract>();

                // Exceptions thrown by the caller's delegate are caught by the handlers below like
                // transport errors.
                return new GenericResult<TResult>(await method(serviceClient));
            }
            catch (RpcException rpcException)
            {
                return await HandleGrpcException(port, originalHost, rpcException, method, endpoint, logLevel, log,
                    retryPortMismatch);
            }
            catch (Exception e)
            {
                // Non-gRPC failures report the endpoint's Host, not the MachineName:port string.
                return LogServiceException<TResult>(e, log, logLevel, endpoint.Information.Type,
                    endpoint.Information.Host);
            }
        }

        /// <summary>
        /// Works through the cases in order, and only the last one can retry. Each earlier case
        /// logs and fails.
        /// </summary>
        protected virtual async Task<GenericResult<TResult>> HandleGrpcException<TResult>(
            int? port,
            string originalHost,
            RpcException rpcException,
            Func<TServiceContract, Task<TResult>> method,
            IEndpoint endpoint,
            LogType logLevel,
            bool log,
            bool retryPortMismatch
        )
        {
            // Endpoints of type "Navigation", or any endpoint while handling is off, never enter
            // port-mismatch recovery.
            if (endpoint.Information.Type == "Navigation" || !IsPortMismatchHandled)
                return LogServiceException<TResult>(rpcException, log, logLevel, endpoint.Information.Type,
                    originalHost);

            if (rpcException.StatusCode == StatusCode.Unavailable || rpcException.StatusCode == StatusCode.Unimplemented)
            {
                // Refreshes the port for later attempts, such as the second try in
                // InvokeAtAddressAsync, but this attempt still fails.
                await endpoint.RefreshPort();

                return LogServiceException<TResult>(rpcException, log, logLevel,
                    endpoint.Information.Type, originalHost);
            }

            // Goes on only for InvalidArgument errors whose detail contains the marker text.
            if (rpcException.StatusCode != StatusCode.InvalidArgument || rpcException.Status.Detail == null ||
                !rpcException.Status.Detail.Contains("WIN911TargetModuleMismatch"))
                return LogServiceException<TResult>(rpcException, log, logLevel, endpoint.Information.Type,
                    originalHost);

            if (!retryPortMismatch)
            {
                // On the nested retry, or when there is no IPortMismatch, the stored port is
                // cleared before failing.
                endpoint.Information.Port = null;

                Logger.Log(LogType.Debug,
                    "Not retrying on port mismatch for " + endpoint.Information.Type);

                return LogServiceException<TResult>(rpcException, log, logLevel,
                    endpoint.Information.Type, originalHost);
            }

            if (PortMismatch == null)
            {
                endpoint.Information.Port = null;

                Logger.Log(LogType.Warning,
                    "An instance of IPortMismatch was not provided, unable to notify Navigation Module of port mismatch for " +
                    endpoint.Information.Type);

                return LogServiceException<TResult>(rpcException, log, logLevel,
                    endpoint.Information.Type, originalHost);
            }

            // Notifies only if the port still equals the one this call used; if something else
            // already changed it, the notification is skipped.
            if (endpoint.Information.Port == port)
            {
                Logger.Log(LogType.Important, $"Informing navigation about port mismatch for module {endpoint.Information.Type}, Port {port}");
                await PortMismatch.HandlePortMismatch(endpoint);
            }

            // Retries once with retryPortMismatch false, so a second mismatch fails instead of
            // looping; an unknown port fails at once.
            return endpoint.Information.IsPortUnknown
                ? LogServiceException<TResult>(rpcException, log, logLevel, endpoint.Information.Type, originalHost)
                : await DynamicInvoke(method, endpoint, logLevel, log, false);
        }

        /// <summary>
        /// Always returns a failed result. The message holds the contract's full name, the host and
        /// the whole exception text, and it is logged at the caller's level only when log is true.
        /// </summary>
        protected virtual GenericResult<TResult> LogServiceException<TResult>(
            Exception exception,
            bool log,
            LogType logLevel,
            string moduleType,
            string host
        )
        {
            var message =
                $"Unable to contact Module '{moduleType}', Service '{typeof(TServiceContract).FullName}', at address '{host}':{Environment.NewLine}The following error was received: {exception}";

            if (log)
                Logger.Log(logLevel, 1, (int)LogEvent.GENERALMESSAGE, message);

            return new GenericResult<TResult>(false, message);
        }

        protected virtual async Task<bool> HandleVoidResult(TServiceContract service, Func<TServiceContract, Task> method)
        {
            await method(service);
            return true;
        }
    }
}
