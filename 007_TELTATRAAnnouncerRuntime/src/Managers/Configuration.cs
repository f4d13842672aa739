/*
 * Holds one dispatcher item with its announcement conditions. It decides whether a broadcast's
 * alarm state is announced and which condition applies to a strategy, with Guid.Empty marking the
 * condition that covers all strategies.
 */
namespace TELTATRA.Announcer.Runtime.Managers
{
    using System.Collections.Generic;
    using System.Linq;
    using TELTATRA.Announcer.Runtime.DataRepository.Models;
    using System;
    using TELTATRA.Announcer.Runtime.Models;
    using TELTATRA.Announcer.Runtime.AlarmBroadcasterServiceReference;

    public class Configuration
    {
        public DispatcherItem DispatcherItem { get; }
        public List<AnnouncementCondition> AnnouncementConditions { get; }
        public AnnouncementCondition AllStrategiesCondition { get; }
        public IReadOnlyList<Guid> Strategies { get; }

        public readonly Guid AllStrategiesId = Guid.Empty;

        /// <summary>
        /// One evaluator per combination of IsActive and IsAcked; any state matches exactly one of
        /// them, so IsPlayable returns that dispatcher flag. Example: an active, unacked alarm with
        /// IsAnnouncedInActiveUnack false gives false even if all other flags are true.
        /// IsSuppressed and standby are not considered here.
        /// </summary>
        private List<Func<StateFlags, bool>> _stateEvaluators;

        public Configuration(List<AnnouncementCondition> announcementConditions, DispatcherItem dispatcherItem)
        {
            DispatcherItem = dispatcherItem;
            AnnouncementConditions = announcementConditions;
            AllStrategiesCondition = GetCondition(AllStrategiesId);
            // Lists this dispatcher's specific strategy ids, leaving out the all-strategies entry.
            Strategies = AnnouncementConditions.Where(s => s.DispatcherId == DispatcherItem.Id).Where(item => item.StrategyId != AllStrategiesId)
                .Select(item => item.StrategyId).ToList();

            _stateEvaluators = new List<Func<StateFlags, bool>>
            {
                state => IsStatePlayable(DispatcherItem.IsAnnouncedInActiveAcked, state.IsActive && state.IsAcked),
                state => IsStatePlayable(DispatcherItem.IsAnnouncedInActiveUnack, state.IsActive && !state.IsAcked),
                state => IsStatePlayable(DispatcherItem.IsAnnouncedInInactiveAcked, !state.IsActive && state.IsAcked),
                state => IsStatePlayable(DispatcherItem.IsAnnouncedInInactiveUnack, !state.IsActive && !state.IsAcked),
            };
        }

        private bool IsStatePlayable(bool isSubscriptionStatePlayable, bool isStateMatched)
        {
            return isSubscriptionStatePlayable && isStateMatched;
        }

        public bool IsPlayable(AnnouncerBroadcast broadcast)
        {
            return _stateEvaluators.Any(evaluator => evaluator(broadcast.AlarmEvent.State));
        }

        public AnnouncementCondition GetConditionMatch(Guid strategyId)
        {
            // An exact strategy match wins; otherwise the Guid.Empty condition is used, and null
            // is returned when neither exists.
            return GetCondition(strategyId) ?? AllStrategiesCondition;
        }

        private AnnouncementCondition GetCondition(Guid strategyId)
        {
            // Filters again by DispatcherId, so conditions of other dispatchers in the passed list
            // never match.
            return AnnouncementConditions.Where(s => s.DispatcherId == DispatcherItem?.Id).FirstOrDefault(item => item.StrategyId == strategyId);
        }
    }
}
