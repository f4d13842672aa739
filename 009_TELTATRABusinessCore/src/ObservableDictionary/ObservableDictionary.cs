/*
 * Keeps key/value pairs in a private Dictionary and guards every operation with one lock object.
 * Each mutation raises OnCollectionChanged with a ChangeAction describing it: Add, Replace, Remove
 * or Reset. NotifyInPlaceUpdate lets a caller announce that a stored value was changed without
 * being reassigned. Events fire while the lock is still held, so subscribers receive them in the
 * same order the changes were applied.
 */
using TELTATRA.ContractsCore.DistributedObserver;

namespace TELTATRA.BusinessCore.ObservableDictionary
{
    public class ObservableDictionary<TKey, TValue>
        : IObservableDictionary<TKey, TValue>
    {
        /// <summary>
        /// Invoked synchronously inside the lock by every mutating member, so a handler runs before
        /// the mutating call returns.
        /// </summary>
        public event DictionaryChangedEventHandler<TKey, TValue>? OnCollectionChanged;

        /// <summary>
        /// Single monitor serialising reads and writes of _dictionary; Monitor is reentrant, which
        /// lets the indexer setter call Add while already holding it.
        /// </summary>
        private readonly object _mutex = new();
        private readonly Dictionary<TKey, TValue> _dictionary;

        public ObservableDictionary()
        {
            _dictionary = new();
        }

        public TValue this[TKey key]
        {
            get
            {
                lock (_mutex)
                {
                    // A missing key throws KeyNotFoundException from the underlying Dictionary.
                    return _dictionary[key];
                }
            }
            set
            {
                lock (_mutex)
                {
                    // New keys go through Add and raise an Add event, while existing keys raise
                    // Replace; for example, setting key 7 twice yields Add, then Replace.
                    if (!_dictionary.TryGetValue(key, out var oldValue))
                    {
                        Add(key, value);
                    }
                    else
                    {
                        _dictionary[key] = value;
                        OnCollectionChanged?.Invoke(new()
                        {
                            Action = ChangeAction.Replace,
                            Key = key,
                            Value = value,
                        });
                    }
                }
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                lock (_mutex)
                {
                    return new List<TKey>(_dictionary.Keys).AsReadOnly();
                }
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                lock (_mutex)
                {
                    return new List<TValue>(_dictionary.Values).AsReadOnly();
                }
            }
        }

        public int Count
        {
            get 
            {
                lock (_mutex)
                {
                    return _dictionary.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            lock (_mutex)
            {
                _dictionary.Add(key, value);
                OnCollectionChanged?.Invoke(new()
                {
                    Action = ChangeAction.Add,
                    Key = key,
                    Value = value,
                });
            }
        }

        /// <summary>
        /// Routes through the key/value overload so both Add paths raise the same event.
        /// </summary>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            lock (_mutex)
            {
                _dictionary.Clear();
                // Reset carries no key or value, so subscribers must drop everything; it is raised
                // even when the dictionary was already empty.
                OnCollectionChanged?.Invoke(new()
                {
                    Action = ChangeAction.Reset
                });
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (_mutex)
            {
                return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary)
                    .Contains(item);
            }
        }

        public bool ContainsKey(TKey key)
        {
            lock (_mutex)
            {
                return _dictionary.ContainsKey(key);
            }
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (_mutex)
            {
                ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary)
                    .CopyTo(array, arrayIndex);
            }
        }

        public bool Remove(TKey key)
        {
            lock (_mutex)
            {
                // A missing key returns false and raises no event; the Remove event carries only
                // the key.
                if (_dictionary.Remove(key, out var value))
                {
                    OnCollectionChanged?.Invoke(new()
                    {
                        Action = ChangeAction.Remove,
                        Key = key,
                    });
                    return true;
                }

                return false;
            }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (_mutex)
            {
                // Removes only when the key exists and its stored value equals item.Value under
                // the default comparer; for example, stored 5 against item value 6 returns false
                // with no event.
                if (_dictionary.TryGetValue(item.Key, out var value)
                    && EqualityComparer<TValue>.Default.Equals(value, item.Value)
                    && _dictionary.Remove(item.Key, out _))
                {
                    OnCollectionChanged?.Invoke(new()
                    {
                        Action = ChangeAction.Remove,
                        Key = item.Key,
                    });
                    return true;
                }

                return false;
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_mutex)
            {
                // On a miss, value is left as default(TValue).
                return _dictionary.TryGetValue(key, out value!);
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Being an iterator, the lock is taken on the first MoveNext and held until
            // enumeration finishes or the enumerator is disposed.
            lock (_mutex)
            {
                foreach (var kvp in _dictionary)
                {
                    yield return kvp;
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// For values mutated in place after being stored, the caller invokes this afterwards so
        /// subscribers receive the current value; an absent key throws KeyNotFoundException from
        /// the Dictionary indexer.
        /// </summary>
        public void NotifyInPlaceUpdate(TKey key)
        {
            lock (_mutex)
            {
                OnCollectionChanged?.Invoke(new()
                {
                    Action = ChangeAction.NotifyInPlaceUpdate,
                    Key = key,
                    Value = _dictionary[key],
                });
            }
        }
    }
}
