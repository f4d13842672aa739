/*
 * Pairs a batch of dictionary change events with a next sequence number; both are init-only, and
 * Events stays null unless it is set.
 */
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.BusinessCore.ObservableDictionary;

public class DictionaryChangedEventsStreamResult<TKey, TValue>
{
    public long NextSequenceNumber { get; init; }

    public IEnumerable<DictionaryChangedEvent<TKey, TValue>> Events { get; init; }

    public DictionaryChangedEventsStreamResult()
    {
    }
}
