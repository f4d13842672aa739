/*
 * Turns a tracker's pull-style GetEvents calls into an async stream. Each reader keeps its own
 * position, asks the tracker for events from that position, yields them and then moves to the
 * sequence number the tracker returns. The wait on the tracker is raced against the token, so a
 * blocked read ends once cancellation is requested.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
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
            // Starting at -1 puts the reader below the tracker's earliest number, so its first
            // batch is a Clear followed by snapshots of the current contents.
            _nextSequenceNumber = -1;
            _producer = producer;
        }

        public async IAsyncEnumerable<DictionaryChangedEvent<TKey, TValue>> ReadEvents(
            [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // The token is checked here only between batches; a wait that is in progress is ended
            // by WithCancellation instead.
            while (!cancellationToken.IsCancellationRequested)
            {
                var eventStream = await WithCancellation(
                    async () => await _producer.GetEvents(_nextSequenceNumber), cancellationToken);
                _nextSequenceNumber = eventStream.NextSequenceNumber;
                foreach (var changedEvent in eventStream.Events)
                {
                    yield return changedEvent;
                }
            }
        }

        private static async Task<T> WithCancellation<T>(Func<Task<T>> operation, CancellationToken cancellationToken)
        {
            var task = operation();
            var cancelSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (cancellationToken.Register(() => cancelSource.TrySetResult(true)))
            {
                // The tracker's task is not stopped when cancellation wins; the race only stops
                // waiting for it.
                if (await Task.WhenAny(task, cancelSource.Task) != task)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                // Awaiting the finished task returns its result or rethrows its exception.
                return await task;
            }
        }
    }
}
