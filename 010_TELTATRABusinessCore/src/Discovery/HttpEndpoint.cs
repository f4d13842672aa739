/*
 * Builds and caches a gRPC call invoker for one remote module, creating the channel only when
 * needed. GetCallInvoker is the entry point: it runs under the channel lock and, when no channel
 * or invoker exists, goes through CreateCallInvoker, CreateChannel and VerifyPort. VerifyPort asks
 * the lookup service for the port only when the port is unknown. The channel is the state shared
 * by all these paths: a PortChanged event or Dispose replaces it with null, so the next
 * GetCallInvoker call rebuilds the channel and invoker from scratch.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using Grpc.Net.Client;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ContractsCore.EventArguments;
using TELTATRA.ContractsCore.Interceptors;
using TELTATRA.Extensions;

namespace TELTATRA.BusinessCore.Discovery
{
    public class HttpEndpoint : IEndpoint, IDisposable
    {
        /// <summary>
        /// Starts as null. It is only replaced through UpdateChannel, which disposes the previous
        /// channel first.
        /// </summary>
        protected readonly Concurrent<GrpcChannel> _channel = new Concurrent<GrpcChannel>(default);

        protected readonly bool _isSecured;

        protected readonly IBaseSettings _appSettings;
        protected readonly ICertificateManager _certificateManager;
        protected readonly ILogger _logger;
        protected readonly INavigationInvoker<INavigationMapService> _navigationInvoker;

        protected readonly IAsyncLock _gRpcChannelLock;

        /// <summary>
        /// A failed result is cached as well. Only a null channel, a null invoker or forceCreateNew
        /// causes the invoker to be rebuilt.
        /// </summary>
        protected GenericResult<CallInvoker> _callInvoker;

        public bool IsSecured => _isSecured;
        public ModuleInformation Information { get; }
        public virtual GrpcChannel Channel => _channel.Value;

        /// <summary>
        /// Every gRPC client is made on an invoker from an endpoint, so this runs before any of
        /// them. The contracts carry System.Version (ModuleInformation, ModuleUiComponentDto),
        /// which protobuf-net encodes only as a parseable type.
        /// </summary>
        static HttpEndpoint()
        {
            ProtoBuf.Meta.RuntimeTypeModel.Default.AllowParseableTypes = true;
        }

        public HttpEndpoint(ModuleInformation information,
            IAsyncLockFactory asyncLockFactory,
            IBaseSettings appSettings,
            ICertificateManager certificateManager, 
            ILogger logger,
            INavigationInvoker<INavigationMapService> navigationInvoker,
            bool? isSecured = null)
        {
            _gRpcChannelLock = asyncLockFactory.Create();
            _appSettings = appSettings;
            _certificateManager = certificateManager;
            _logger = logger;
            _navigationInvoker = navigationInvoker;
            Information = information;

            // An explicit argument wins over the settings. For example, passing false gives a
            // plain http channel even when IsSecure is true.
            _isSecured = isSecured ?? _appSettings.IsSecure;

            // This subscription is removed again in Dispose(bool).
            Information.PortChanged += HandlePortChanged;
        }

        public virtual async ValueTask<GenericResult<CallInvoker>> GetCallInvoker(bool forceCreateNew = false)
        {
            return await _gRpcChannelLock.ExecuteAsync(async () =>
            {
                // The invoker wraps the channel. When the channel is null (after a port change or
                // Dispose), the cached invoker refers to a disposed channel and must be rebuilt.
                if (_channel.Value is null || _callInvoker is null)
                {
                    _callInvoker = await CreateCallInvoker();
                    return _callInvoker; ;
                }

                if (!forceCreateNew)
                    return _callInvoker;

                _callInvoker = await CreateCallInvoker();
                return _callInvoker;
            });
        }

        public async ValueTask<GenericResult> RefreshPort()
        {
            // A module of type Navigation is never looked up. Success is returned and its port is
            // left unchanged.
            if (Information.Type == "Navigation")
                return new GenericResult(true);

            if (_navigationInvoker is null)
                return new GenericResult($"Failed to refresh port for gRPC channel, current Port number is '{Information.Port}' for '{Information.Type}' in machine '{Information.MachineName}'. Unable to get port from Navigation, an instance of {nameof(INavigationEndpointProvider)} was not provided");

            // The outer result reports whether the call to the service succeeded. Its nested
            // Result is the port itself, which may be null.
            var port = await _navigationInvoker
                .TryInvokeAsync(service =>
                    service.GetPort(Information));

            if (!port.Succeeded)
                return new GenericResult($"Failed to refresh port for gRPC channel, current Port number is '{Information.Port}' for '{Information.Type}' in machine '{Information.MachineName}'. Failed to refresh port, request to Navigation failed: {port.Error}");

            // A successful call can still carry a null port. That case is treated as a failure so
            // that an unknown port is never stored.
            if (port.Result?.Result is null)
                return new GenericResult($"Failed to refresh port for gRPC channel, current Port number is '{Information.Port}' for '{Information.Type}' in machine '{Information.MachineName}'. Requested the port to Navigation and it returned null, make sure module {Information.Type} is running.");

            Information.Port = port.Result?.Result;
            return port;
        }

        protected virtual async Task<GenericResult<GrpcChannel>> CreateChannel()
        {
            var verifyPortResult = await VerifyPort();

            if (!verifyPortResult.Succeeded)
                return new GenericResult<GrpcChannel>(verifyPortResult);

            // A failed handler result is passed through as the channel failure, with its error
            // message unchanged.
            var httpMessageHandler = await CreateHttpMessageHandle(_isSecured);

            if (!httpMessageHandler.Succeeded)
                return new GenericResult<GrpcChannel>(httpMessageHandler);

            var maxReceiveMessageSize = _appSettings.TryGetValue("MaxReceiveMessageSize", 104857600); // 100 MB.
            var maxSendMessageSize = _appSettings.TryGetValue("MaxSendMessageSize", 104857600); // 100 MB.

            // The scheme has to match the handler built above: https goes with the
            // client-certificate handler, and http goes with a plain WinHttpHandler.
            var newChannel = GrpcChannel.ForAddress($"{(_isSecured ? "https" : "http")}://{Information.Host}",
                new GrpcChannelOptions
                {
                    HttpHandler = httpMessageHandler.Result,
                    MaxReceiveMessageSize = maxReceiveMessageSize,
                    MaxSendMessageSize = maxSendMessageSize
                });

            // The previous channel is disposed here. Calls still in flight on it end, and the new
            // channel takes its place.
            UpdateChannel(newChannel);
            return new GenericResult<GrpcChannel>(newChannel);
        }

        protected virtual async Task<GenericResult> VerifyPort()
        {
            // When the port is already known, no lookup is made and success is returned with an
            // empty message.
            if (!Information.IsPortUnknown)
                return new GenericResult<GrpcChannel>(true, string.Empty);

            return await RefreshPort();
        }

        protected virtual async Task<GenericResult<CallInvoker>> CreateCallInvoker()
        {
            var channel = await CreateChannel();

            if (!channel.Succeeded)
                return new GenericResult<CallInvoker>(channel);

            // Every call made through the returned invoker passes through TargetModuleInterceptor,
            // which is given this module's information and the logger.
            var callInvoker = channel.Result.Intercept(new TargetModuleInterceptor(Information, _logger));

            return new GenericResult<CallInvoker>(callInvoker);
        }

        protected virtual async ValueTask<GenericResult<HttpMessageHandler>> CreateHttpMessageHandle(bool isConnectionSecured)
        {
            // On .NET Framework only WinHttpHandler speaks the HTTP/2 that gRPC needs.
            if (!isConnectionSecured)
                return new GenericResult<HttpMessageHandler>(new WinHttpHandler());

            var certificateResult = await GetCertificate();

            if (!certificateResult.Succeeded)
                return new GenericResult<HttpMessageHandler>(certificateResult);

            // The client presents the loaded certificate. The server's certificate is judged by
            // the certificate manager's callback rather than by default validation.
            return new GenericResult<HttpMessageHandler>(new WinHttpHandler
            {
                ClientCertificates = { certificateResult.Result },
                ServerCertificateValidationCallback = _certificateManager.ServerCertificateCustomValidationCallback
            });
        }

        protected virtual async ValueTask<GenericResult<System.Security.Cryptography.X509Certificates.X509Certificate2>> GetCertificate()
        {
            var certificateResult = await _certificateManager.GetCertificate();

            if (!certificateResult.Succeeded)
                return new GenericResult<System.Security.Cryptography.X509Certificates.X509Certificate2>(false, string.Format("Unable to create Channel for {0}:{1}. Failed to load certificate: {2}",
                    Information.MachineName, Information.Port, certificateResult.Error));

            // The thumbprints are loaded only for their success check; their value is not used
            // here. A failure in either load stops creation of a secured channel.
            var thumbPrintsResult = await _certificateManager.LoadThumbprints(false);

            if (!thumbPrintsResult.Succeeded)
                return new GenericResult<System.Security.Cryptography.X509Certificates.X509Certificate2>(false, "Failed to load certificate Thumbprints. " + thumbPrintsResult.Error);

            return certificateResult;
        }

        protected virtual void UpdateChannel(GrpcChannel newChannel)
        {
            // The lambda receives the current channel, which is null on first creation, and
            // returns its replacement. An exception while disposing is logged and swallowed, so
            // the swap still happens.
            _channel.TryUpdate(channel =>
            {
                try
                {
                    channel?.Dispose();
                }
                catch (Exception e)
                {
                    _logger.LogException(e);
                }

                return newChannel;
            });
        }

        /// <summary>
        /// Event handlers need a void signature, so this one forwards the old and new ports to the
        /// overridable Task overload.
        /// </summary>
        private async void HandlePortChanged(
            object sender,
            PortEventArgs e) => await HandlePortChanged(e.OldPort, e.NewPort);

        protected virtual async Task HandlePortChanged(int? oldPort, int? newPort)
        {
            await _gRpcChannelLock.ExecuteAsync(() =>
            {
                _logger.Log(LogType.Important, 0, $"Port for '{Information.Type}' has changed from '{oldPort}' to '{newPort}', disposing gRPC channel and all pending calls from this client to '{Information.Type}'");
                // The channel is only cleared here; nothing is rebuilt. The next GetCallInvoker
                // call finds a null channel and creates a fresh channel with the current port.
                UpdateChannel(null);
            });
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With false, nothing is released. Only the path through Dispose() unsubscribes and
            // disposes the channel.
            if (!disposing) return;
            Information.PortChanged -= HandlePortChanged;
            // Clearing the channel disposes it through UpdateChannel. A later GetCallInvoker call
            // would create a new channel.
            UpdateChannel(null);
        }
    }
}
