/*
 * Creates independent readers over one shared tracker. Each CreateReader call returns a new reader
 * starting from sequence -1, so it first receives a Clear and a full snapshot and then later
 * changes.
 */
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.BusinessCore.ObservableDictionary
{
    public class ObservableDictionaryEventReaderFactory<TKey, TValue>
        : IObservableDictionaryEventReaderFactory<TKey, TValue>
    {
        private readonly IObservableDictionaryEventTracker<TKey, TValue> _tracker;

        public ObservableDictionaryEventReaderFactory(IObservableDictionaryEventTracker<TKey, TValue> tracker)
        {
            _tracker = tracker;
        }
        public IObservableDictionaryEventReader<TKey, TValue> CreateReader()
        {
            return new ObservableDictionaryEventReader<TKey, TValue>(_tracker);
        }
    }
}
