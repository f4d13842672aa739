using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.BusinessCore.ObservableDictionary
{
    /// <summary>
    /// Buffers the change events of an observable dictionary by sequence number (ObservableDictionaryEventTracker implements it).
    /// </summary>
    public interface IObservableDictionaryEventTracker<TKey, TValue> : IDisposable
    {
        void Initialize(ObservableDictionary<TKey, TValue> dictionaryToObserve);
        ValueTask<DictionaryChangedEventsStreamResult<TKey, TValue>> GetEvents(long sequenceNumber);
    }

    /// <summary>
    /// Streams the tracked change events to one consumer (ObservableDictionaryEventReader implements it).
    /// </summary>
    public interface IObservableDictionaryEventReader<TKey, TValue>
    {
        IAsyncEnumerable<DictionaryChangedEvent<TKey, TValue>> ReadEvents(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Creates event readers over one tracker (ObservableDictionaryEventReaderFactory implements it).
    /// </summary>
    public interface IObservableDictionaryEventReaderFactory<TKey, TValue>
    {
        IObservableDictionaryEventReader<TKey, TValue> CreateReader();
    }
}
