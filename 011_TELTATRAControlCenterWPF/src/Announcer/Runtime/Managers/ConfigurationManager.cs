/*
 * Builds one Configuration per dispatcher from the default dispatcher and subscription records,
 * and holds the list in a single shared instance. The list is rebuilt whenever either repository
 * raises ModelChanged. Broadcasts are matched to a Configuration by their dispatcher id to decide
 * standby announcing, whether they can be played and which announcement condition applies.
 */
using System.Diagnostics.CodeAnalysis;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;
using TELTATRA.ControlCenter.WPF.DataRepository.Repositories;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;

[ExcludeFromCodeCoverage]
public class ConfigurationManager
{
    private static readonly ConfigurationManager Instance = new();
    /// <summary>
    /// Serializes reloads, since each repository's change event can start one.
    /// </summary>
    private readonly object _loadLock = new();

    private ConfigurationManager()
    {
        LoadConfigurations();
        // Property initializers run before this body, so both repositories exist when the first
        // load and the subscriptions happen.
        ConfigurationRepository.ModelChanged += (_, _) => { LoadConfigurations(); };
        SubscriptionRepository.ModelChanged += (_, _) => { LoadConfigurations(); };
    }

    public ConfigurationRepository ConfigurationRepository { get; set; } = new();
    public ISubscriptionRepository SubscriptionRepository { get; set; } = new SubscriptionRepository();

    public SynchronizedCollection<Configuration> Configurations { get; private set; } = new();

    public static ConfigurationManager Singleton => Instance;

    public void LoadConfigurations()
    {
        lock (_loadLock)
        {
            // The list is built aside and then published whole, so a missing subscription or dispatcher
            // configuration leaves no configurations, and every dispatcher lookup then yields
            // null.
            var configurations = new SynchronizedCollection<Configuration>();
            var subscription = SubscriptionRepository.GetDefault().Result;
            if (subscription is null)
            {
                BusinessCore.Helpers.Logger.Log(LogType.WARN, message: "No Subscriptions configured");
                Configurations = configurations;
                return;
            }

            var config = ConfigurationRepository.GetDefault().Result;
            if (config is null)
            {
                BusinessCore.Helpers.Logger.Log(LogType.WARN, message: "No Dispatchers configured");
                Configurations = configurations;
                return;
            }

            // A dispatcher without matching conditions still gets a Configuration, with an empty
            // condition list.
            foreach (var dispatcher in config.ConfigurationItems)
            {
                var conditions = subscription.AnnouncementConditions.Where(a => a.DispatcherId == dispatcher.Id)
                    .ToList();
                configurations.Add(new Configuration(conditions, dispatcher));
            }

            Configurations = configurations;
        }
    }

    /// <summary>
    /// Looks only at the first broadcast's dispatcher. An unknown dispatcher means the broadcasts
    /// are not announced in standby.
    /// </summary>
    public bool IsAnnouncedInStandby(List<Broadcast> broadcasts)
    {
        var dispatcher = broadcasts.FirstOrDefault().DispatcherId;
        var config = GetDispatcherConfiguration(dispatcher);
        if (config is null) return false;

        return config.DispatcherItem!.IsAnnouncedInStandby;
    }

    /// <summary>
    /// Returns true when there are no configurations, because All is true for an empty sequence.
    /// </summary>
    public bool AreAllDispatchersAnnouncedInStandby() =>
        Configurations.All(d => d.DispatcherItem?.IsAnnouncedInStandby == true);

    public AnnouncementCondition GetConditionMatch(Broadcast broadcast) =>
        GetDispatcherConfiguration(broadcast.DispatcherId)!.GetConditionMatch(broadcast.StrategyId);

    public bool IsPlayable(Broadcast broadcast) =>
        GetDispatcherConfiguration(broadcast.DispatcherId)!.IsPlayable(broadcast);

    /// <summary>
    /// Returns the first configuration for the dispatcher, or null when none matches.
    /// </summary>
    private Configuration? GetDispatcherConfiguration(Guid dispatcherItemId) =>
        Configurations.FirstOrDefault(d => d.DispatcherItem!.Id == dispatcherItemId);
}
