/*
 * Records changes of an ObservableDictionary as numbered events in a bounded buffer so readers can
 * poll from their own positions. Initialize must run once before GetEvents, because it subscribes
 * to the dictionary and creates the buffer and the wake-up task. Each change handler clones the
 * value and appends it through AddNewEvent, which numbers the event, drops the oldest one past
 * 1000 and completes the current wait task. GetEvents returns one buffered event, a reset for a
 * position that is no longer buffered, or waits for the next change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.BusinessCore.ObservableDictionary
{
    public class ObservableDictionaryEventTracker<TKey, TValue>
        : IDisposable, IObservableDictionaryEventTracker<TKey, TValue>
        where TValue : ICloneable
    {
        private ObservableDictionary<TKey, TValue> _dictionaryToObserve;
        /// <summary>
        /// Keyed by sequence number; it holds the numbers from _earliestSequenceNumber up to
        /// _latestSequenceNumber - 1.
        /// </summary>
        private Dictionary<long, DictionaryChangedEvent<TKey, TValue>> _eventsBuffer;
        private const int _maximumEventsToKeep = 1000;
        /// <summary>
        /// This is the number the next event will get, not the number of the last one.
        /// </summary>
        private long _latestSequenceNumber = 0;
        private long _earliestSequenceNumber = 0;
        /// <summary>
        /// Replaced on every new event, so waiters always await the task of the next change.
        /// </summary>
        private TaskCompletionSource _newEventAvailable;

        public void Initialize(ObservableDictionary<TKey, TValue> dictionaryToObserve)
        {
            if (_dictionaryToObserve != null)
            {
                // A second call throws rather than subscribing twice.
                throw new ArgumentException("Already initialized");
            }
            _dictionaryToObserve = dictionaryToObserve;
            _dictionaryToObserve.OnCollectionChanged += HandleCollectionChanged;
            _eventsBuffer = new Dictionary<long, DictionaryChangedEvent<TKey, TValue>>();
            _newEventAvailable = new TaskCompletionSource();
        }

        public async ValueTask<DictionaryChangedEventsStreamResult<TKey, TValue>> GetEvents(long sequenceNumber)
        {
            // A buffered position returns exactly one event, and the reader asks again with the
            // next number.
            if (_eventsBuffer.TryGetValue(sequenceNumber, out var changeEvent))
            {
                return new DictionaryChangedEventsStreamResult<TKey, TValue>()
                {
                    NextSequenceNumber = sequenceNumber + 1,
                    Events = Enumerable.Repeat(changeEvent, 1)
                };
            }
            // The position is older than the buffer, for example a new reader's -1, or 200 after
            // 1500 events when the earliest kept is 500. The reader gets a Clear and a fresh
            // snapshot and is moved to the latest number, so only later changes follow.
            if (sequenceNumber < _earliestSequenceNumber)
            {
                return new DictionaryChangedEventsStreamResult<TKey, TValue>()
                {
                    NextSequenceNumber = _latestSequenceNumber,
                    Events = Enumerable
                                .Repeat(new DictionaryChangedEvent<TKey, TValue>() { Action = ChangeAction.Clear }, 1)
                                .Concat(GetInitialSnapshots()),
                };
            }
            // Reached only when the position has not been written yet; wait for the next event,
            // then check again.
            await _newEventAvailable.Task;
            return await GetEvents(sequenceNumber);
         }

        public void Dispose()
        {
            _dictionaryToObserve.OnCollectionChanged -= HandleCollectionChanged;
            // Cancelling the pending task makes any GetEvents that is waiting throw
            // TaskCanceledException.
            _newEventAvailable.SetCanceled();
        }
        
        private IEnumerable<DictionaryChangedEvent<TKey, TValue>> GetInitialSnapshots()
        {
            ICollection<TKey> keys = _dictionaryToObserve.Keys;
            // ToArray takes the snapshot now, and the values are cloned, so later changes to the
            // dictionary do not alter it.
            return keys
                .Select(key => new DictionaryChangedEvent<TKey, TValue>()
                {
                    Action = ChangeAction.Snapshot,
                    Key = key,
                    Value = (TValue)_dictionaryToObserve[key].Clone()
                })
                .ToArray();
        }

        private void HandleCollectionChanged(DictionaryChangedEvent<TKey, TValue> e)
        {
            // Other actions, such as Clear or Snapshot, add no event.
            switch (e.Action)
            {
                case ChangeAction.Add:
                    OnAdd(e.Key, e.Value);
                    break;
                case ChangeAction.Remove:
                    OnRemove(e.Key);
                    break;
                case ChangeAction.Replace:
                    OnReplace(e.Key, e.Value);
                    break;
                case ChangeAction.Update:
                    OnUpdate(e.Key, e.Value);
                    break;
            }
        }

        private void OnAdd(TKey key, TValue value)
        {
            AddNewEvent(new DictionaryChangedEvent<TKey, TValue>()
            {
                Action = ChangeAction.Add,
                Key = key,
                Value = (TValue)value.Clone()
            });
        }

        /// <summary>
        /// A remove event carries only the key.
        /// </summary>
        private void OnRemove(TKey key)
        {
            AddNewEvent(new DictionaryChangedEvent<TKey, TValue>()
            {
                Action = ChangeAction.Remove,
                Key = key
            });
        }

        private void OnReplace(TKey key, TValue value)
        {
            AddNewEvent(new DictionaryChangedEvent<TKey, TValue>()
            {
                Action = ChangeAction.Replace,
                Key = key,
                Value = (TValue)value.Clone()
            });
        }

        private void OnUpdate(TKey key, TValue value)
        {
            AddNewEvent(new DictionaryChangedEvent<TKey, TValue>()
            {
                Action = ChangeAction.Update,
                Key = key,
                Value = (TValue)value.Clone()
            });
        }

        private void AddNewEvent(DictionaryChangedEvent<TKey, TValue> changedEvent)
        {
            // The event is stored under the current number before the increment: the first event
            // gets 0 and latest becomes 1.
            _eventsBuffer[_latestSequenceNumber++] = changedEvent;
            // After the 1001st event, latest is 1001 and earliest is 0; the difference of 1001
            // exceeds 1000, so event 0 is removed and earliest becomes 1.
            if (_latestSequenceNumber - _earliestSequenceNumber > _maximumEventsToKeep)
            {
                _eventsBuffer.Remove(_earliestSequenceNumber++);
            }
            // The task is swapped before it is completed, so a waiter that resumes and waits again
            // gets the new task and not the one already finished.
            var newEventAvailable = _newEventAvailable;
            _newEventAvailable = new TaskCompletionSource();
            newEventAvailable.SetResult();
        }
    }
}
