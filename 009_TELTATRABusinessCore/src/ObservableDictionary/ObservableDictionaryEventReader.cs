using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.BusinessCore.ObservableDictionary
{
    public class ObservableDictionaryEventReader<TKey, TValue>
        : IObservableDictionaryEventReader<TKey, TValue>
    {
        private long _nextSequenceNumber;
        private readonly IObservableDictionaryEventTracker<TKey, TValue> _producer;

        public ObservableDictionaryEventReader(IObservableDictionaryEventTracker<TKey, TValue> producer)
        {
            _nextSequenceNumber = -1;
            _producer = producer;
        }

        public async IAsyncEnumerable<DictionaryChangedEvent<TKey, TValue>> ReadEvents(
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                var eventStream = await _producer.GetEvents(_nextSequenceNumber);
                _nextSequenceNumber = eventStream.NextSequenceNumber;
                foreach (var changedEvent in eventStream.Events)
                {
                    yield return changedEvent;
                }
            }
        }
    }
}
