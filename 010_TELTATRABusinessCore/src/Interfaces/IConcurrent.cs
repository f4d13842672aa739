/*
 * Holds a value that TryUpdate changes through a function of the current value, reporting success
 * as a bool.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface IConcurrent<T>
    {
        T Value { get; }
        bool TryUpdate(Func<T, T> updateCriteria);
    }
}
