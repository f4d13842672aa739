using Microsoft.Extensions.Hosting;

using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ContractsCore.DistributedObserver;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.Dispatcher.Contracts.LivingAlarmEventObserver;

namespace TELTATRA.ControlCenter.WPF.AlarmSubscription;

/// <summary>
/// Hosted service that drains a single static queue of alarm changes and raises each one twice:
/// first to background listeners on the queue thread, then to UI listeners on the WPF dispatcher.
/// </summary>
public class AlarmBroker : BackgroundService
{
    /// <summary>
    /// Event Dispatcher's contents are modified and in the UI thread.
    /// </summary>
    public static event ProcessNotificationHandler? ProcessNotificationEvent;

    /// <summary>
    /// Expire notifications from Dispatcher and in the UI thread.
    /// </summary>
    public static event InvalidateNotificationHandler?   InvalidateNotificationEvent;

    /// <summary>
    /// Dispatcher's contents are modified and in the UI thread.
    /// </summary>
    public static event InvalidateDispatcherEventsHandler? InvalidateDispatcherEvents;

    /// <summary>
    /// Dispatcher connection has changed and in the UI thread.
    /// </summary>
    public static event DispatcherConnectionEventHandler? DispatcherConnectionChanged;

    /// <summary>
    /// Processing the messages from the Dispatcher before processing it in the UI thread.
    /// It's for those who needs to process the notification in a different thread like SignalR.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public static event ProcessNotificationHandler? ProcessNotificationEventBackground;

    /// <summary>
    /// Processing the messages from the Dispatcher before processing it in the UI thread.
    /// It's for those who needs to process the notification in a different thread like SignalR.
    /// </summary>
    public static event InvalidateNotificationHandler? InvalidateNotificationEventBackground;

    /// <summary>
    /// Processing the messages from the Dispatcher before processing it in the UI thread.
    /// It's for those who needs to process the notification in a different thread like SignalR.
    /// </summary>
    public static event InvalidateDispatcherEventsHandler? InvalidateDispatcherEventsBackground;

    /// <summary>
    /// Processing the messages from the Dispatcher before processing it in the UI thread.
    /// It's for those who needs to process the notification in a different thread like SignalR.
    /// </summary>
    public static event DispatcherConnectionEventHandler? DispatcherConnectionChangedBackground;

    public delegate void ProcessNotificationHandler(
        Guid dispatcherId, bool isInStandByMode, Broadcast broadcast);

    public delegate void InvalidateNotificationHandler(Guid dispatcherId, UniqueAlarmId alarmId);

    public delegate void InvalidateDispatcherEventsHandler(Guid dispatcherId);

    public delegate void DispatcherConnectionEventHandler(Guid dispatcherId, bool isConnected);

    public delegate void ExpireNotificationHandler(Guid dispatcherId, UniqueAlarmId alarmId);

    /// <summary>
    /// Static, so producers can enqueue before or without a reference to the hosted instance; one
    /// queue serves every dispatcher configuration.
    /// </summary>
    private static readonly AsyncMessage<AlarmBrokerEntry> DispatcherEventsQueue = new();

    /// <summary>
    /// Completes once the entry is queued; handlers run later on the broker loop, so callers must
    /// not expect listeners to have seen the change yet.
    /// </summary>
    public static async Task EnqueueMessage(
        ConfigurationItemEdit configuration,
        DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent> message)
    {
        await DispatcherEventsQueue.EnqueueMessage(new AlarmBrokerEntry(configuration, message));
    }

    protected class AlarmBrokerEntry(
        ConfigurationItemEdit configuration,
        DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent> entry)
    {
        public DictionaryChangedEvent<UniqueAlarmId, LivingAlarmEvent> Entry { get; } = entry;
        public ConfigurationItemEdit Configuration { get; } = configuration;
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        return ProcessQueue(stoppingToken);
    }

    private async Task ProcessQueue(CancellationToken stoppingToken)
    {
        // Declared outside the loop so the catch block can still log the entry that failed.
        AlarmBrokerEntry? item = null;
        while (!stoppingToken.IsCancellationRequested)
            try
            {
                item = await DispatcherEventsQueue.WaitForMessage(stoppingToken);

                // A null item or an entry with no change is skipped instead of failing, which also
                // covers a wait that yields nothing.
                if (item?.Entry == default)
                {
                    continue;
                }

                LivingAlarmEvent? value = item.Entry.Value;
                var configuration = item.Configuration;

                Logger.Log(LogType.Debug, 0,
                    $"Processing alarm: {value?.AlarmEvent?.Alarm?.Name}, {value?.AlarmEvent?.AlarmLifetimeId}, action {item.Entry.Action}, for Dispatcher: {configuration.Name}");

                switch (item.Entry.Action)
                {
                    // Added, updated and replaced alarms all become one broadcast; listeners
                    // cannot tell which action it was.
                    case ChangeAction.Added:
                    case ChangeAction.Updated:
                    case ChangeAction.Replaced:
                        {
                            // Without an alarm event there is nothing to broadcast, so the change
                            // is dropped silently.
                            if (value?.AlarmEvent != null)
                            {
                                RaiseProcessNotificationEvent(configuration, value.IsInStandbyMode, new Broadcast
                                {
                                    AlarmEvent = value.AlarmEvent,
                                    DispatcherId = configuration.Id,
                                    StrategyId = value.StrategyId,
                                    NotificationPolicyName = value.NotificationPolicyName,
                                    IsBypassed = value.IsBypassed
                                });
                            }

                            break;
                        }

                    case ChangeAction.Removed:
                        // Removal only needs the key; the value may already be gone.
                        RaiseInvalidateNotificationEvent(configuration, item.Entry.Key);
                        break;

                    case ChangeAction.Cleared:
                        RaiseInvalidateDispatcherEvents(configuration);
                        break;
                    default:
                        Logger.Log(LogType.Debug, $"Operation not supported for {item.Entry.Action}");
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure caused by shutdown ends the loop quietly instead of being logged as an
                // error.
                if (stoppingToken.IsCancellationRequested)
                {
                    break;
                }

                // Serialising the entry can fail itself, so it is attempted separately and the
                // message is logged without details when it does.
                var e = $"Error processing dispatcher notification {item?.Entry?.Action}.";
                try
                {
                    e += " Notification details: " + System.Text.Json.JsonSerializer.Serialize(item);
                }
                catch
                {
                    /* ignored */
                }

                Logger.LogException(ex, comment: e);
            }
    }

    /// <summary>
    /// Runs on the caller's thread; the background listeners finish before the UI listeners start,
    /// because the UI step blocks on Dispatcher.Invoke.
    /// </summary>
    public static void RaiseProcessNotificationEvent(
        ConfigurationItemEdit configuration,
        bool isInStandByMode,
        Broadcast broadcast)
    {
        Logger.Log(
            LogType.Debug,
            0,
            $"Processing alarm: {broadcast.AlarmEvent.Alarm.Name}, {broadcast.AlarmEvent.AlarmLifetimeId} for Dispatcher: {configuration.Name} with Notification Policy {broadcast.NotificationPolicyName}");

        // Wrapped separately so a throwing background listener cannot stop the UI listeners from
        // being raised.
        Safe(() => { ProcessNotificationEventBackground?.Invoke(configuration.Id, isInStandByMode, broadcast); });

        // Invoke, not BeginInvoke: the broker waits for the UI thread, so changes reach the UI in
        // queue order, and a blocked UI thread stalls the whole queue.
        InvokeOnUiThread(
            () => { Safe(() => { ProcessNotificationEvent?.Invoke(configuration.Id, isInStandByMode, broadcast); }); });
    }

    public static void RaiseInvalidateNotificationEvent(ConfigurationItemEdit configuration, UniqueAlarmId alarmId)
    {
        Logger.Log(LogType.Debug, 0,
            "Invalidating alarm: " + alarmId.AlarmLifetimeId + " for Dispatcher: " + configuration.Name);

        Safe(() => { InvalidateNotificationEventBackground?.Invoke(configuration.Id, alarmId); });

        InvokeOnUiThread(
            () => { Safe(() => { InvalidateNotificationEvent?.Invoke(configuration.Id, alarmId); }); });
    }

    public static void RaiseInvalidateDispatcherEvents(ConfigurationItemEdit configuration)
    {
        Logger.Log(LogType.Debug, 0, "Invalidating all alarms for Dispatcher: " + configuration.Name);

        Safe(() => { InvalidateDispatcherEventsBackground?.Invoke(configuration.Id); });

        InvokeOnUiThread(
            () => { Safe(() => { InvalidateDispatcherEvents?.Invoke(configuration.Id); }); });
    }

    /// <summary>
    /// Not fed from the queue; callers raise connection changes directly, so their order relative
    /// to queued alarm changes is not guaranteed.
    /// </summary>
    public static void NotifyDispatcherConnectionChanged(bool isConnected, ConfigurationItemEdit configuration)
    {
        Logger.Log(LogType.Debug, 0,
            $"Notify Dispatcher connection changed for dispatcher: {configuration.Name}, is connected: {isConnected}");

        Safe(() => { DispatcherConnectionChangedBackground?.Invoke(configuration.Id, isConnected); });

        InvokeOnUiThread(() =>
        {
            Safe(() => { DispatcherConnectionChanged?.Invoke(configuration.Id, isConnected); });
        });
    }

    /// <summary>
    /// Kept apart so that the background raise does not depend on WPF being loaded.
    /// </summary>
    private static void InvokeOnUiThread(Action action) => System.Windows.Application.Current.Dispatcher.Invoke(action);

    /// <summary>
    /// Swallows and logs listener exceptions so one faulty subscriber neither kills the broker loop
    /// nor skips the remaining raise.
    /// </summary>
    private static void Safe(Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            Logger.LogException(ex, comment: "Error processing dispatcher event");
        }
    }
}
