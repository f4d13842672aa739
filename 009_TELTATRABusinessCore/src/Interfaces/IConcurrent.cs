/*
 * Holds a value of T that is changed through TryUpdate, which reports success as a bool.
 */
using System;

namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IConcurrent<T>
    {
        T Value { get; }
        bool TryUpdate(Func<T, T> updateCriteria);
    }
}
