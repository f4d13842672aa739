/*
 * Streams alarm events from a dispatcher into AlarmBroker and keeps retrying until cancelled.
 * Start runs Subscribe on a pool thread. Each pass of Subscribe resolves the endpoint and opens
 * the stream through StartAlarmSubscription. On failure it marks the subscription disconnected,
 * logs at a level chosen by the attempt counter, may correct the endpoint port, and waits a
 * minute. The attempt counter, connected flag and last used port are shared between these steps
 * through Concurrent wrappers. Stop or Dispose cancels the one token, which ends the stream, the
 * retry wait and the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Microsoft.Extensions.DependencyInjection;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Client;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.Dispatcher.Contracts.LivingAlarmEventObserver;

namespace TELTATRA.ControlCenter.WPF.AlarmSubscription;

public class Subscription : IDisposable
{
    private readonly DataRepository.Models.ConfigurationItemEdit _configuration;
    private readonly DispatcherManager _dispatcherManager;
    /// <summary>
    /// Counts failed passes, capped at 10. It is reset to 1 whenever a stream value arrives, and
    /// LogAttempts reads it to choose the log level.
    /// </summary>
    private readonly Concurrent<int> _attempt = new(default);

    private readonly Concurrent<bool> _isConnected = new(false);
    /// <summary>
    /// Port of the endpoint last used to open a stream. HandlePortMismatch only reports a mismatch
    /// while the failing endpoint still has this port.
    /// </summary>
    private readonly IConcurrent<int?> _dispatcherPort = new Concurrent<int?>(default);

    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public Subscription(DataRepository.Models.ConfigurationItemEdit configuration, DispatcherManager dispatcherManager)
    {
        _configuration = configuration;
        _dispatcherManager = dispatcherManager;
    }

    public string NavigationGrpcHost => _configuration.NavigationGrpcHost;
    public string DispatcherConfigurationName => $"{_configuration.Name} ({NavigationGrpcHost})";

    public bool IsConnected
    {
        get => _isConnected.Value;
        set
        {
            // The broker is notified only when TryUpdate returns true.
            if (_isConnected.TryUpdate(_ => value))
            {
                AlarmBroker.NotifyDispatcherConnectionChanged(value, _configuration);
            }
        }
    }

    public Task Start()
    {
        // The returned task completes when the retry loop exits, either through cancellation or a
        // stream that ended because of it.
        return Task.Run(() => Subscribe(_cancellationTokenSource.Token));
    }

    public void Stop()
    {
        _cancellationTokenSource.Cancel();
    }

    /// <summary>
    /// Unimplemented or Unavailable only refreshes the port. InvalidArgument whose detail holds the
    /// mismatch marker, on the last subscribed port, asks navigation for the port instead. Any
    /// other status does nothing.
    /// </summary>
    private async Task HandlePortMismatch(RpcException rpcException, IEndpoint endpoint)
    {
        if (rpcException.StatusCode is StatusCode.Unimplemented or StatusCode.Unavailable)
        {
            await endpoint.RefreshPort();
            return;
        }

        if (rpcException.StatusCode != StatusCode.InvalidArgument
            || rpcException.Status.Detail == null
            || !rpcException.Status.Detail.Contains("WIN911TargetModuleMismatch")
            || endpoint.Information.Port != _dispatcherPort.Value)
        {
            return;
        }

        var dispatcherManager = ModuleSettings.ServiceProvider.GetService<DispatcherManager>();
        Logger.Log(LogType.Info, $"Informing navigation about port mismatch for module {endpoint.Information.Type}, Port {_dispatcherPort.Value}");
        var result = await dispatcherManager.NotifyPortMismatchToNavigation(_configuration.NavigationGrpcHost, endpoint);

        // Overwrites the endpoint's port with the port navigation returned.
        endpoint.Information.Port = result.Result;
    }

    private async Task Subscribe(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            // The increment stops at 10. The first ever pass goes from 0 to 1, so its failure is
            // logged at File level. Once the counter reaches 10 it stays there.
            _attempt.TryUpdate(attempt =>
            {
                if (attempt < 10)
                {
                    attempt++;
                }

                return attempt;
            });

            // When the endpoint lookup fails, nothing is logged and the loop only waits before the
            // next try.
            var targetEndpoint = await _dispatcherManager.GetDispatcherEndpoint(_configuration, true);
            if (targetEndpoint.Succeeded)
            {
                try
                {
                    var result = await StartAlarmSubscription(targetEndpoint.Result, token);
                    // Success means the stream ended through cancellation, so the loop ends.
                    if (result.Succeeded)
                    {
                        break;
                    }

                    IsConnected = false;
                    LogAttempts(result);
                }
                catch (RpcException e)
                {
                    // Cancellation can surface as an RpcException. In that case the loop exits
                    // without logging or changing the connection state.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    IsConnected = false;
                    LogAttempts(new GenericResult(e));
                    await HandlePortMismatch(e, targetEndpoint.Result);
                }
                catch (Exception ex)
                {
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    IsConnected = false;
                    LogAttempts(new GenericResult(ex));
                }
            }

            // Reached after every failed pass, including a failed endpoint lookup.
            await WaitForRetry(token);
        }
    }

    private async Task<GenericResult> StartAlarmSubscription(IEndpoint endpoint, CancellationToken token)
    {
        var callInvokerResult = await endpoint.GetCallInvoker(false);
        if (!callInvokerResult.Succeeded)
        {
            return callInvokerResult;
        }

        // The same token is set in the call options and in WithCancellation, so cancelling stops
        // both the call and the enumeration.
        var callContext = new CallContext(new CallOptions(cancellationToken: token));

        // The port is recorded before the stream opens, so a failure on this endpoint can be
        // matched against it.
        _dispatcherPort.TryUpdate(_ => endpoint.Information.Port);

        var dispatcher = GrpcClientFactory.CreateGrpcService<ILivingAlarmEventObserver>(callInvokerResult.Result);

        await foreach (var subscriptionValue in dispatcher.SubscribeAll(callContext).WithCancellation(token))
        {
            IsConnected = true;
            await AlarmBroker.EnqueueMessage(_configuration, subscriptionValue);
            // After a working stream drops, the next pass raises the counter from 1 to 2, so that
            // failure is logged at Log level rather than File.
            _attempt.TryUpdate(_ => 1);
        }

        // A stream that ends without cancellation counts as a failure, so the loop retries.
        return token.IsCancellationRequested
            ? new GenericResult(true)
            : new GenericResult("Subscription to dispatcher for Alarm Updates ended unexpectedly");
    }

    private void LogAttempts(GenericResult result)
    {
        // Attempt 1 logs to File, 2 logs to Log, 3 logs to Log and adds a notice, and 4 to 10 log
        // only at Debug.
        switch (_attempt.Value)
        {
            case 1:
                Logger.Log(LogType.File, 0, $"Subscription failed to dispatcher '{DispatcherConfigurationName}' for Alarms Updates. Following error occurred: {result.Error}");
                break;
            case 2:
                Logger.Log(LogType.Log, 0, $"Subscription failed to dispatcher '{DispatcherConfigurationName}' for Alarms Updates. Following error occurred: {result.Error}");
                break;
            case 3:
                Logger.Log(LogType.Log, 0, $"Subscription failed to dispatcher '{DispatcherConfigurationName}' for Alarms Updates. Following error occurred: {result.Error}");
                Logger.Log(LogType.Log, 0, $"TELTATRA mobile will not log information about subscription attempts to '{DispatcherConfigurationName}', However it will continue to try to subscribe to dispatcher for Alarms Update every 1 min.");
                break;
            default:
                Logger.Log(LogType.Debug, 0, $"Subscription failed to dispatcher '{DispatcherConfigurationName}' for Alarms Updates. Following error occurred: {result.Error}");
                break;
        }
    }

    private async Task WaitForRetry(CancellationToken token)
    {
        try
        {
            // Cancellation throws here, and the exception is swallowed. The loop condition then
            // sees the cancelled token and exits.
            await Task.Delay(TimeSpan.FromMinutes(1), token);
        }
        catch
        {
            //Ignore
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Stop runs before the source is disposed, so the token is cancelled first.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposing)
        {
            return;
        }

        Stop();
        _cancellationTokenSource.Dispose();
    }
}
