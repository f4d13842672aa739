/*
 * Extends the base HTTP endpoint so that a gRPC call invoker is checked against its channel's
 * connectivity state before it is handed out. GetCallInvoker first asks the base for an invoker.
 * When that succeeds without forceCreateNew, VerifyChannelState looks at the channel in the
 * inherited _channel field. A channel in transient failure gets up to five seconds to change
 * state. A channel that is shut down, or still failing or shut down after that wait, is replaced
 * by calling the base again with forceCreateNew set to true.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Grpc.Core;
using Grpc.Net.Client;
using TELTATRA.BusinessCore.Exceptions;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.Interfaces.Services;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Extensions;

namespace TELTATRA.BusinessCore.Discovery
{
    public class Endpoint : HttpEndpoint
    {
        public Endpoint(
            ModuleInformation information,
            IAsyncLockFactory asyncLockFactory,
            IAppSettings appSettings,
            ICertificateManager certificateManager,
            ILogger logger,
            INavigationInvoker<INavigationMapService> navigationInvoker,
            bool? isSecured = null) : base(information, asyncLockFactory, appSettings, certificateManager, logger, navigationInvoker, isSecured)
        { }

        public override async ValueTask<GenericResult<CallInvoker>> GetCallInvoker(bool forceCreateNew = false)
        {
            var result = await base.GetCallInvoker(forceCreateNew).ConfigureAwait(true);

            // A forced call or a failed one is returned as it is, without any check of the channel
            // state.
            if (forceCreateNew || !result.Succeeded)
                return result;

            return await VerifyChannelState(result).ConfigureAwait(true);
        }

        protected virtual async ValueTask<GenericResult<CallInvoker>> VerifyChannelState(GenericResult<CallInvoker> channelResult)
        {
            var channel = _channel.Value;
            switch (channel.State)
            {
                // Whichever ends first wins, a move away from TransientFailure or the five-second
                // delay, so the caller blocks here for at most about five seconds.
                case ConnectivityState.TransientFailure:
                    // Wait for a state change or timeout
                    await Task.WhenAny(
                        channel.WaitForStateChangedAsync(ConnectivityState.TransientFailure),
                        Task.Delay(TimeSpan.FromSeconds(5))).ConfigureAwait(true);
                    break;
                case ConnectivityState.Shutdown:
                    return await base.GetCallInvoker(true).ConfigureAwait(true);
            }

            // The state is read again after the wait. A channel that recovered, for example to
            // Connecting or Ready, keeps the cached invoker, while one still failing or now shut
            // down is rebuilt.
            switch (channel.State)
            {
                case ConnectivityState.TransientFailure:
                case ConnectivityState.Shutdown:
                    return await base.GetCallInvoker(true).ConfigureAwait(true);
            }

            return channelResult;
        }

        private SocketsHttpHandler GetSocketsHttpHandler()
        {
            var socketsHandler = new SocketsHttpHandler
            {
                EnableMultipleHttp2Connections = true
            };

            return socketsHandler;
        }
    }
}
