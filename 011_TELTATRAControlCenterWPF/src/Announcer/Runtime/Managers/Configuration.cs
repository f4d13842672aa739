/*
 * Holds one dispatcher's announcement settings and the announcement conditions for that
 * dispatcher. It answers whether an alarm state should be announced and which condition applies to
 * a strategy. A condition whose StrategyId is Guid.Empty acts as the catch-all for strategies that
 * have no condition of their own.
 */
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.AlarmSubscription;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.Announcer.Runtime.Managers;

public class Configuration
{
    private List<Func<StateFlags, bool>>? _stateEvaluators;
    public readonly Guid AllStrategiesId = Guid.Empty;

    public Configuration(List<AnnouncementCondition> announcementConditions,
        ConfigurationItemEdit dispatcherItem)
    {
        DispatcherItem = dispatcherItem;
        AnnouncementConditions = announcementConditions;
        // Resolves the catch-all once at construction. It is null when the dispatcher has no
        // condition for Guid.Empty.
        AllStrategiesCondition = GetCondition(AllStrategiesId);
        // Lists the strategy ids that have their own condition, leaving out the catch-all entry.
        Strategies = AnnouncementConditions
            .Where(s => s.DispatcherId == DispatcherItem.Id)
            .Where(item => item.StrategyId != AllStrategiesId)
            .Select(item => item.StrategyId).ToList();

        // Exactly one of the four active/acked combinations matches any state, so IsPlayable
        // returns the dispatcher flag for that combination. For example, an active, unacknowledged
        // alarm is announced only if IsAnnouncedInActiveUnack is set.
        _stateEvaluators = new List<Func<StateFlags, bool>>
        {
            state => IsStatePlayable(DispatcherItem.IsAnnouncedInActiveAcked, state.IsActive && state.IsAcked),
            state => IsStatePlayable(DispatcherItem.IsAnnouncedInActiveUnack, state.IsActive && !state.IsAcked),
            state => IsStatePlayable(DispatcherItem.IsAnnouncedInInactiveAcked, !state.IsActive && state.IsAcked),
            state => IsStatePlayable(DispatcherItem.IsAnnouncedInInactiveUnack, !state.IsActive && !state.IsAcked)
        };
    }

    public ConfigurationItemEdit? DispatcherItem { get; }
    public List<AnnouncementCondition> AnnouncementConditions { get; }
    public AnnouncementCondition AllStrategiesCondition { get; }
    public IReadOnlyList<Guid> Strategies { get; }

    private bool IsStatePlayable(bool isSubscriptionStatePlayable, bool isStateMatched) =>
        isSubscriptionStatePlayable && isStateMatched;

    public bool IsPlayable(Broadcast broadcast)
    {
        return _stateEvaluators.Any(evaluator => evaluator.Invoke(broadcast.AlarmEvent.State));
    }

    /// <summary>
    /// Prefers the strategy's own condition over the catch-all. For example, with conditions for
    /// strategy A and for Guid.Empty, asking for strategy B returns the Guid.Empty condition.
    /// </summary>
    public AnnouncementCondition GetConditionMatch(Guid strategyId)
    {
        var strategyCondition = GetCondition(strategyId);
        return strategyCondition ?? AllStrategiesCondition;
    }

    private AnnouncementCondition? GetCondition(Guid strategyId)
    {
        var condition = AnnouncementConditions
            .Where(s => s.DispatcherId == DispatcherItem?.Id)
            .FirstOrDefault(item => item.StrategyId == strategyId);
        return condition;
    }
}
