/*
 * Holds a single value of type T behind one private lock, so reading it, replacing it through
 * TryUpdate and converting it to text never overlap between threads. Callers never set the value
 * directly; they pass TryUpdate a function of the current value, and that function runs inside the
 * lock.
 */
using System;
using TELTATRA.BusinessCore.Interfaces;


namespace TELTATRA.BusinessCore.Helpers
{
    /// <summary>
    /// designed to keep data in sync in a given context
    /// </summary>
    public class Concurrent<T> : IConcurrent<T>
    {
        private T            _value;
        public  T            Value
        {
            get { lock (_lockValue)
                {
                    return _value;
                }
            }
        }
        private readonly object _lockValue = new object();

        public Concurrent(T defaultValue = default)
        {
            _value = defaultValue;
        }


        public bool TryUpdate(Func<T, T> updateCriteria)
        {
            lock (_lockValue)
            {
                T newValue = updateCriteria(_value);
                // Object.Equals treats two nulls as equal and otherwise calls the value's own
                // Equals; the new value is stored whether or not it differs.
                var wasUpdated = !Equals(newValue, _value);
                _value = newValue;

                return wasUpdated;
            }
        }

        /// <summary>
        /// designed for debugging 
        /// </summary>
        public override string ToString()
        {
            lock(_lockValue)
            {
                return _value?.ToString() ?? string.Empty;
            }
        }
    }
}
