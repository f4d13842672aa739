/*
 * Guards a single value with a lock, so reads and read-modify-write updates from different threads
 * cannot interleave.
 */
using System;
using TELTATRA.BusinessCore.Interfaces;

namespace TELTATRA.BusinessCore.Helpers
{
    public class Concurrent<T> : IConcurrent<T>
    {
        private readonly object _lockValue = new object();

        private T _value;
        public T Value
        {
            get
            {
                lock (_lockValue)
                {
                    return _value;
                }
            }
        }

        public Concurrent(T defaultValue = default)
        {
            _value = defaultValue;
        }

        public bool TryUpdate(Func<T, T> updateCriteria)
        {
            lock (_lockValue)
            {
                // The updater runs inside the lock, so no other update can change the value
                // between reading it and storing the new one.
                var updatedValue = updateCriteria.Invoke(_value);
                // The new value is stored even when it is equal to the old one; the return value
                // only reports whether Equals saw a change.
                var isChanged = !Equals(updatedValue, _value);
                _value = updatedValue;
                return isChanged;
            }
        }

        public override string ToString()
        {
            lock (_lockValue)
            {
                return _value?.ToString() ?? string.Empty;
            }
        }
    }
}
